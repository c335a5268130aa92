/*
 * Controller for one category bar entry. It keeps a key, display name and sprite name and feeds
 * the last two to its view through bindings. Every setter, Init and Refresh raise a dirty flag,
 * and the next Update forces one binding refresh and clears it. Init must run before Selected is
 * set, because Selected writes through to the child button found there. A press hands this entry
 * to the owning list only when a sprite name is present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class XUiC_CategoryEntry : XUiController
{
	private string categoryName = string.Empty;

	private string categoryDisplayName = string.Empty;

	private string spriteName = string.Empty;

	/// <summary>
	/// Coalesces any number of changes between frames into a single forced refresh in Update.
	/// </summary>
	private bool bNeedsUpdate = false;

	private bool selected;

	private XUiV_Button categoryButton;

    private XUiC_CategoryList categoryList;

	private static Dictionary<string, int> bindingFieldMap;

    public XUiV_Button CategoryButton
	{
		get
		{
			return this.categoryButton;
		}
		private set
		{
			this.categoryButton = value;
		}
	}

    public XUiC_CategoryList CategoryList
    {
        get
        {
            return this.categoryList;
        }
        set
        {
            this.categoryList = value;
        }
    }

	public string CategoryName
	{
		get
		{
			return this.categoryName;
		}
		set
		{
			this.categoryName = value;
			this.bNeedsUpdate = true;
		}
	}

	public string CategoryDisplayName
	{
		get
		{
			return this.categoryDisplayName;
		}
		set
		{
			this.categoryDisplayName = value;
			this.bNeedsUpdate = true;
		}
	}

	public string SpriteName
	{
		get
		{
			return this.spriteName;
		}
		set
		{
			this.spriteName = value;
			this.bNeedsUpdate = true;
		}
	}

	public bool Selected
	{
		get
		{
			return this.selected;
		}
		set
		{
			this.selected = value;
			// CategoryButton is null until Init has run, so setting Selected earlier throws.
			this.CategoryButton.Selected = this.selected;
		}
	}

	public override void Init()
	{
		base.Init();
		this.CategoryButton = (XUiV_Button)base.GetChildById("categoryButton").ViewComponent;
		this.bNeedsUpdate = true;
		// CategoryList must be assigned before the first press that reaches OnClick.
		this.CategoryButton.Controller.OnPress += this.OnClick;
	}

	private void OnClick(XUiController _sender, EventArgs _e)
	{
		// Entries with no sprite name do nothing when pressed.
		if (this.spriteName != string.Empty)
		{
			this.CategoryList.CurrentCategory = this;
			this.CategoryList.OnCategoryChanged();
		}
	}

	public override void Update(float _dt)
	{
		this.RefreshBindings(this.bNeedsUpdate);
		this.bNeedsUpdate = false;
		base.Update(_dt);
	}

	public void Refresh()
	{
		this.bNeedsUpdate = true;
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		string fieldName = binding.FieldName;
		if (fieldName != null)
		{
			// The map is built once and shared by all entries, and keys match case-sensitively, so
			// a "SpriteName" binding gets false.
			if (XUiC_CategoryEntry.bindingFieldMap == null)
			{
				Dictionary<string, int> fieldMap = new Dictionary<string, int>(2);
				fieldMap.Add("spritename", 0);
				fieldMap.Add("displayname", 1);
				XUiC_CategoryEntry.bindingFieldMap = fieldMap;
			}
			int fieldIndex;
			if (XUiC_CategoryEntry.bindingFieldMap.TryGetValue(fieldName, out fieldIndex))
			{
				switch (fieldIndex)
				{
				case 0:
					value = this.spriteName;
					return true;
				case 1:
					value = this.categoryDisplayName.ToUpper();
					return true;
				}
			}
		}
		// Null or unknown field names leave value untouched.
		return false;
	}
}
