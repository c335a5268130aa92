/*
 * Fills one page of a trader grid and tracks which entry is selected. Init collects the entry
 * children and takes the page size from the grid's row and column counts. SetItems maps each slot to item
 * index slot + Length * page and attaches press handlers only to filled slots. A press goes
 * through SelectedEntry, which highlights a single entry, feeds it to the info window and copies
 * its item into CurrentItem; opening or closing the list clears the selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XUiC_TraderItemList : XUiController {

	private XUiC_TraderItemEntry selectedEntry;

	private int page;

	public int Length;

	private bool isOpen;

	private XUiC_TextInput searchInput;

	private string filterText;

	private ItemStack currentItem;

	private XUiC_ItemInfoWindow infoWindow;

	private List<ItemStack> itemStackList = new List<ItemStack>();

	private Color32 backgroundColor = new Color32(222, 206, 163, byte.MaxValue);

	private List<XUiC_TraderItemEntry> itemEntryList = new List<XUiC_TraderItemEntry>();

	public XUiC_TraderItemList() {}

	public ItemStack CurrentItem
	{
		get
		{
			return this.currentItem;
		}
		private set
		{
			this.currentItem = value;
		}
	}

	public int Page
	{
		get
		{
			return this.page;
		}
		set
		{
			this.page = value;
		}
	}

	public XUiC_ItemInfoWindow InfoWindow
	{
		get
		{
			return this.infoWindow;
		}
		set
		{
			this.infoWindow = value;
		}
	}

	public XUiC_TraderItemEntry SelectedEntry
	{
		get
		{
			return this.selectedEntry;
		}
		// The old entry is deselected before the new one is stored, so at most one entry is
		// highlighted. Both branches use InfoWindow, so Init must have run first.
		set
		{
			if (this.selectedEntry != null)
			{
				this.selectedEntry.Selected = false;
			}
			this.selectedEntry = value;
			if (this.selectedEntry != null)
			{
				this.selectedEntry.Selected = true;
				this.InfoWindow.ViewComponent.IsVisible = true;
				this.InfoWindow.SetItemStack(this.selectedEntry);
				this.CurrentItem = this.selectedEntry.Item;
			}
			else
			{
				this.InfoWindow.SetItemStack((XUiC_TraderItemEntry)null);
				this.CurrentItem = null;
			}
		}
	}

	public override void Init()
	{
		base.Init();
		for (int i = 0; i < this.children.Count; i++)
		{
			XUiController xuiController = this.children[i];
			if (xuiController is XUiC_TraderItemEntry)
			{
				this.itemEntryList.Add((XUiC_TraderItemEntry)xuiController);
			}
		}
		XUiV_Grid xuiV_Grid = (XUiV_Grid)this.ViewComponent;
		if (xuiV_Grid != null)
		{
			// SetItems reads itemEntryList at indexes up to Length, so there must be at least that
			// many entry children.
			this.Length = xuiV_Grid.Rows * xuiV_Grid.Columns;
		}
		this.InfoWindow = XUi.Instance.GetChildByType<XUiC_ItemInfoWindow>();
	}

	private void entry_OnPress(XUiController _sender, EventArgs _e)
	{
		XUiC_TraderItemEntry xuiC_TraderItemEntry = _sender as XUiC_TraderItemEntry;
		if (xuiC_TraderItemEntry != null)
		{
			this.SelectedEntry = xuiC_TraderItemEntry;
			if (Input.GetKey(KeyCode.LeftShift))
			{
				xuiC_TraderItemEntry.InfoWindow.BuySellCounter.SetToMaxCount();
			}
		}
	}

	public override void OnOpen()
	{
		if (this.ViewComponent != null)
		{
			if (!this.ViewComponent.IsVisible)
			{
				this.ViewComponent.IsVisible = true;
			}
		}
		this.ClearSelection();
		this.IsDirty = true;
	}

	public override void OnClose()
	{
		if (this.ViewComponent != null)
		{
			if (this.ViewComponent.IsVisible)
			{
				this.ViewComponent.IsVisible = false;
			}
		}
		this.SelectedEntry = null;
	}

	public void ClearSelection()
	{
		this.SelectedEntry = null;
	}

	public void SetItems(ItemStack[] stackList, List<int> indexList)
	{
		// A null array leaves both the grid and the stored list as they were.
		if (stackList == null)
		{
			return;
		}
		this.itemStackList.Clear();
		this.itemStackList.AddRange(stackList);
		XUiC_ItemInfoWindow xuiC_ItemInfoWindow = XUi.Instance.GetChildByType<XUiC_ItemInfoWindow>();
		for (int i = 0; i < this.Length; i++)
		{
			// Example: with Length 5 and page 2, slot 0 shows item 10 and slot 4 shows item 14.
			int entryIndex = i + this.Length * this.page;
			// The handler is removed first so repeated SetItems calls never attach it twice. Empty
			// slots keep no handler, so pressing them does nothing.
			this.itemEntryList[i].OnPress -= this.entry_OnPress;
			this.itemEntryList[i].InfoWindow = xuiC_ItemInfoWindow;
			if (entryIndex < this.itemStackList.Count)
			{
				// indexList is read at the same index as stackList, so it must be at least as
				// long.
				this.itemEntryList[i].SlotIndex = indexList[entryIndex];
				this.itemEntryList[i].Item = stackList[entryIndex];
				this.itemEntryList[i].OnPress += this.entry_OnPress;
				this.itemEntryList[i].ViewComponent.SoundPlayOnClick = true;
			}
			else
			{
				this.itemEntryList[i].Item = null;
				this.itemEntryList[i].ViewComponent.SoundPlayOnClick = false;
			}
		}
		// If the selected entry now shows an item other than the one recorded when it was
		// selected, the selection is dropped so the info window does not describe the old item.
		if (this.SelectedEntry != null && this.SelectedEntry.Item != this.CurrentItem)
		{
			this.ClearSelection();
		}
	}
}
