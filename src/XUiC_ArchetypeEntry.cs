/*
 * Shows one archetype as a row in the archetype list. The row exposes the archetype's upper-cased
 * name to the "name" binding and tints its "sprite" child to show selection and hover. The owning
 * list sets Archetype and Selected. Setting Archetype marks the row dirty, and the next Update
 * refreshes the bindings once.
 */
using UnityEngine;

public class XUiC_ArchetypeEntry : XUiController
{
	private Archetype _archetype;

	private bool _selected;

	private XUiV_Sprite _mSprite;

	public Archetype Archetype
	{
		get
		{
			return _archetype;
		}
		set
		{
			_archetype = value;
			IsDirty = true;
		}
	}

	public bool Selected
	{
		get
		{
			return _selected;
		}
		set
		{
			_selected = value;
			// A selected row is white on "menu_empty". An unselected row is dark grey (64) on
			// "menu_empty3px". OnHovered raises that grey to 96.
			_mSprite.Color = ((!_selected) ? new Color32(64, 64, 64, byte.MaxValue) : new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
			_mSprite.SpriteName = ((!_selected) ? "menu_empty3px" : "menu_empty");
		}
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		bool hasArchetype = _archetype != null;
		if (binding.FieldName == "name")
		{
			value = (hasArchetype ? _archetype.Name.ToUpper() : string.Empty);
			return true;
		}
		return false;
	}

	public override void Init()
	{
		base.Init();
		for (int i = 0; i < children.Count; i++)
		{
			XUiView viewComponent = children[i].ViewComponent;
			// The ID is matched case-insensitively. The Selected setter reads _mSprite with no
			// null check, so the row needs a child with this ID.
			if (viewComponent.ID.ToLower() == "sprite")
			{
				_mSprite = viewComponent as XUiV_Sprite;
			}
		}
		IsDirty = true;
	}

	protected override void OnHovered(OnHoverEventArgs _e)
	{
		// Only filled, unselected rows react to hover, so the hover tint never replaces the white
		// of the selected row.
		if (_mSprite != null && _archetype != null && !_selected)
		{
			if (_e.IsOver)
			{
				_mSprite.Color = new Color32(96, 96, 96, byte.MaxValue);
			}
			else
			{
				_mSprite.Color = new Color32(64, 64, 64, byte.MaxValue);
			}
		}
		base.OnHovered(_e);
	}

	public override void Update(float _dt)
	{
		if (IsDirty)
		{
			RefreshBindings(true);
			IsDirty = false;
		}
		base.Update(_dt);
	}
}
