/*
 * Drives the category list of the creative inventory. Its rows are "All", "Blocks", "Items" and
 * then one row for each group loaded from the Data/Groups folder. Selecting a row fills the
 * sibling creative grid with that category's item stacks. When the dev checkbox is checked,
 * changes made to the grid are recorded into the selected group.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NGuiListItemGroup : NGuiList
{
	/// <summary>
	/// Finds the creative grid and the two checkboxes by name among the siblings of this object's
	/// parent, so renaming them in the scene breaks these lookups; both checkboxes are hidden and
	/// the dev checkbox starts unchecked.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.selectedIdx = 0;
		this.creativeGrid = base.transform.parent.Find("InvGridCreativeMenu").GetComponent<NGuiInvGridCreativeMenu>();
		this.cbShowDevBlocks = base.transform.parent.Find("CreativeCBShowDevBlocks").GetComponent<UICheckbox>();
		this.cbShowNotCreative = base.transform.parent.Find("CreativeCBShowNotCreative").GetComponent<UICheckbox>();
		this.cbShowDevBlocks.gameObject.SetActive(false);
		this.cbShowNotCreative.gameObject.SetActive(false);
		if (this.cbShowDevBlocks != null)
		{
			this.cbShowDevBlocks.isChecked = false;
		}
		this.LoadGroups();
	}

	/// <summary>
	/// Applies the current row again on every enable, so the grid shows up to date contents.
	/// </summary>
	protected void OnEnable()
	{
		if (this.selectedIdx >= 0)
		{
			this.OnSelected(this.selectedIdx, string.Empty);
		}
	}

	/// <summary>
	/// Each group file is loaded separately, so one bad file is logged and skipped while the rest
	/// still load; the outer catch covers a failure to list the folder itself.
	/// </summary>
	private void LoadGroups()
	{
		this.groups.Clear();
		string fileName = string.Empty;
		try
		{
			object[] directory = Utils.GetDirectory(Utils.GetGameDir("Data"), "/Groups/");
			foreach (object obj in directory)
			{
				FileInfo fileInfo = (FileInfo)obj;
				fileName = fileInfo.Name;
				try
				{
					GroupBlock group = GroupBlock.FromXml(fileName, this.creativeGrid.col, this.creativeGrid.row);
					this.groups.Add(group);
				}
				catch (Exception ex2)
				{
					Log.Error("Failed loading group " + fileName + ": " + ex2.Message);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Failed loading group " + fileName + ": " + ex.Message);
		}
		List<string> list = new List<string>();
		list.Add("All");
		list.Add("Blocks");
		list.Add("Items");
		foreach (GroupBlock groupBlock in this.groups)
		{
			list.Add(groupBlock.name);
		}
		this.SetContent(NGuiListItem.ToArray(list.ToArray()));
		this.Select(0);
	}

	/// <summary>
	/// Every item gets a stack of 99.
	/// </summary>
	private ItemStack[] ToItemStacks(List<ItemValue> _items)
	{
		ItemStack[] array = ItemStack.CreateArray(_items.Count);
		for (int i = 0; i < _items.Count; i++)
		{
			array[i] = new ItemStack(_items[i], 99);
		}
		return array;
	}

	protected override void OnSelected(int _idx, string _text)
	{
		if (this.creativeGrid == null)
		{
			return;
		}
		this.selectedIdx = _idx;
		// Group rows start after the three fixed rows, so row 5 shows groups[2]; an index beyond
		// the loaded groups changes nothing.
		if (_idx > 2 && _idx - 3 < this.groups.Count)
		{
			this.selectedGroupIdx = _idx - 3;
			this.creativeGrid.SetContent(this.ToItemStacks(this.groups[this.selectedGroupIdx].items), true);
		}
		else if (_idx == 0)
		{
			// "All" shows blocks followed by items; the not-creative checkbox decides whether
			// items that are not creative are included in all three fixed rows.
			this.selectedGroupIdx = -1;
			ItemStack[] allBlocks = this.creativeGrid.GetAllBlocks(this.cbShowNotCreative.isChecked);
			ItemStack[] allItems = this.creativeGrid.GetAllItems(this.cbShowNotCreative.isChecked);
			List<ItemStack> list = new List<ItemStack>(allBlocks);
			list.AddRange(allItems);
			this.creativeGrid.SetContent(list.ToArray(), true);
		}
		else if (_idx == 1)
		{
			this.selectedGroupIdx = -1;
			this.creativeGrid.SetContent(this.creativeGrid.GetAllBlocks(this.cbShowNotCreative.isChecked), true);
		}
		else if (_idx == 2)
		{
			this.selectedGroupIdx = -1;
			this.creativeGrid.SetContent(this.creativeGrid.GetAllItems(this.cbShowNotCreative.isChecked), true);
		}
	}

	/// <summary>
	/// Records the emptied slot as ItemValue.None at the same index, so the group's slot positions
	/// stay aligned with the grid.
	/// </summary>
	public void OnItemRemoved(int _idx)
	{
		if (this.cbShowDevBlocks.isChecked)
		{
			if (this.selectedGroupIdx >= 0)
			{
				if (this.selectedGroupIdx < this.groups.Count)
				{
					this.groups[this.selectedGroupIdx].AddBlock(ItemValue.None.Clone(), _idx);
				}
			}
		}
	}

	public void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		if (this.cbShowDevBlocks.isChecked)
		{
			if (this.selectedGroupIdx >= 0)
			{
				if (this.selectedGroupIdx < this.groups.Count)
				{
					this.groups[this.selectedGroupIdx].AddBlock(_itemStack.itemValue, _idx);
				}
			}
		}
	}

	public void OnCbxShowDevBlocksClicked()
	{
		if (this.selectedIdx >= 0)
		{
			this.OnSelected(this.selectedIdx, string.Empty);
		}
	}

	public List<GroupBlock> groups = new List<GroupBlock>();

	private NGuiInvGridCreativeMenu creativeGrid;

	private UICheckbox cbShowDevBlocks;

	private UICheckbox cbShowNotCreative;

	private int selectedGroupIdx;

	private int selectedIdx;
}
