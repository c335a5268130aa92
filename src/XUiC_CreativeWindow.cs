/*
 * Lists every block and item as ready-made stacks in a paged grid, narrowed by category, by search
 * text and by whether user-hidden entries are included. Each change of category, search text or
 * the hidden toggle goes through UpdateFilteredItems. It rebuilds allItems from the block and item
 * tables, resets this window's page and the grid's page to zero, then lets FilterByName fill
 * filteredItems, which is handed to the grid. The page number is kept in step by hand: every page
 * change sets Page here and then creativeStackGrid.Page to the same value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XUiC_CreativeWindow : XUiController
{
	public enum SearchTypes
	{
		All,
		Items,
		Blocks
	}

	private XUiV_Label lblDocs;

	private XUiV_Label lblPageNumber;

	private XUiV_Label lblResults;

	private XUiC_CreativeStackGrid creativeStackGrid;

	/// <summary>
	/// Zero-based index of the visible page; every caller that changes it also copies it to
	/// creativeStackGrid.Page.
	/// </summary>
	private int page;

	/// <summary>
	/// Slots in one grid page, copied from creativeStackGrid.Length on each rebuild; paging down
	/// uses it to find the last page.
	/// </summary>
	private int pageLength;

	/// <summary>
	/// Toggled by the un_unlockhidden button and pushed to every stack as SimpleClick; it does not
	/// change which entries are listed.
	/// </summary>
	private bool simpleClickMode;

	/// <summary>
	/// Toggled by the un_colorswap button and passed as the show-hidden flag to the list builders,
	/// so when true the user-hidden blocks and items are listed too.
	/// </summary>
	private bool includeUserHidden;

	private XUiC_TextInput txtSearch;

	private XUiController un_cat_all;

	private XUiController un_cat_items;

	private XUiController un_cat_blocks;

	private XUiController btnUnlockHidden;

	private XUiController btnColorSwap;

	private XUiController pageHighlight;

	/// <summary>
	/// Every entry of the current category, cleared and rebuilt on each UpdateFilteredItems call.
	/// </summary>
	private List<ItemStack> allItems = new List<ItemStack>();

	/// <summary>
	/// Subset of allItems that matches the search text; the grid shows this list and paging counts
	/// against it.
	/// </summary>
	private List<ItemStack> filteredItems = new List<ItemStack>();

	private SearchTypes searchType;

	private string tooltipCategoryAll;

	private string tooltipUnlockHidden;

	private string strLblDocsAll;

	private string strLblDocsBlocks;

	private string strLblDocsItems;

	private string strLblResults;

	private XUiEvent_PageNumberChangedEventHandler pageNumberChanged;

	public event XUiEvent_PageNumberChangedEventHandler PageNumberChanged
	{
		add
		{
			pageNumberChanged += value;
		}
		remove
		{
			pageNumberChanged -= value;
		}
	}

	public SearchTypes SearchType
	{
		get
		{
			return searchType;
		}
		set
		{
			searchType = value;
			// Only the highlight sprite and the selected state of the three category buttons
			// change here; the list is not rebuilt, so callers follow with UpdateFilteredItems.
			switch (searchType)
			{
			case SearchTypes.All:
				((XUiV_Sprite)pageHighlight.ViewComponent).SpriteName = ((XUiV_Button)un_cat_all.ViewComponent).DefaultSpriteName;
				((XUiV_Button)un_cat_all.ViewComponent).Selected = true;
				((XUiV_Button)un_cat_items.ViewComponent).Selected = false;
				((XUiV_Button)un_cat_blocks.ViewComponent).Selected = false;
				break;
			case SearchTypes.Blocks:
				((XUiV_Sprite)pageHighlight.ViewComponent).SpriteName = ((XUiV_Button)un_cat_blocks.ViewComponent).DefaultSpriteName;
				((XUiV_Button)un_cat_all.ViewComponent).Selected = false;
				((XUiV_Button)un_cat_items.ViewComponent).Selected = false;
				((XUiV_Button)un_cat_blocks.ViewComponent).Selected = true;
				break;
			case SearchTypes.Items:
				((XUiV_Sprite)pageHighlight.ViewComponent).SpriteName = ((XUiV_Button)un_cat_items.ViewComponent).DefaultSpriteName;
				((XUiV_Button)un_cat_all.ViewComponent).Selected = false;
				((XUiV_Button)un_cat_items.ViewComponent).Selected = true;
				((XUiV_Button)un_cat_blocks.ViewComponent).Selected = false;
				break;
			}
		}
	}

	public int Page
	{
		get
		{
			return page;
		}
		set
		{
			page = value;
			// The label is one-based while page is zero-based, so page 0 shows 1.
			lblPageNumber.Text = (page + 1).ToString();
			if (pageNumberChanged != null)
			{
				pageNumberChanged(page);
			}
		}
	}

	public override void Init()
	{
		base.Init();
		pageHighlight = GetChildById("pageHighlight");
		lblDocs = (XUiV_Label)GetChildById("lblCatSearchResults").ViewComponent;
		lblResults = (XUiV_Label)GetChildById("lblCatResults").ViewComponent;
		GetChildById("btnPageDown").OnPress += BtnPageDown_OnPress;
		GetChildById("btnPageUp").OnPress += BtnPageUp_OnPress;
		lblPageNumber = (XUiV_Label)GetChildById("lblPageNumber").ViewComponent;
		// Scroll handlers go on this window, its children and every stack in the grid, so the
		// wheel pages the list wherever the pointer is.
		for (int i = 0; i < children.Count; i++)
		{
			children[i].OnScroll += OnScroll;
		}
		base.OnScroll += OnScroll;
		un_cat_all = GetChildById("un_cat_all");
		un_cat_all.OnPress += BtnAll_OnPress;
		un_cat_items = GetChildById("un_cat_items");
		un_cat_items.OnPress += BtnItems_OnPress;
		un_cat_blocks = GetChildById("un_cat_blocks");
		un_cat_blocks.OnPress += BtnBlocks_OnPress;
		btnUnlockHidden = GetChildById("un_unlockhidden");
		btnUnlockHidden.OnPress += BtnUnlockHidden_OnPress;
		btnUnlockHidden.OnHover += BtnUnlockHidden_OnHover;
		btnColorSwap = GetChildById("un_colorswap");
		btnColorSwap.OnPress += BtnColorSwap_OnPress;
		btnColorSwap.OnHover += BtnColorSwap_OnHover;
		// The grid is a sibling found through Parent and the search box is looked up in the window
		// group, so both lookups depend on the layout.
		creativeStackGrid = Parent.GetChildByType<XUiC_CreativeStackGrid>();
		foreach (XUiController creativeStack in creativeStackGrid.GetChildrenByType<XUiC_CreativeStack>())
		{
			creativeStack.OnScroll += OnScroll;
		}
		txtSearch = (XUiC_TextInput)windowGroup.Controller.GetChildById("txtWindowSearch");
		if (txtSearch != null)
		{
			txtSearch.OnChangeHandler += TxtSearch_OnChangeHandler;
			txtSearch.Text = string.Empty;
		}
		// Setting the category here needs pageHighlight and the three category buttons looked up
		// above.
		SearchType = SearchTypes.All;
		tooltipCategoryAll = Localization.Get("tooltipCategoryAll", string.Empty);
		tooltipUnlockHidden = Localization.Get("tooltipUnlockHidden", string.Empty);
		strLblDocsAll = Localization.Get("xuiSearchResultsLabelAll", string.Empty);
		strLblDocsBlocks = Localization.Get("xuiSearchResultsLabelBlocks", string.Empty);
		strLblDocsItems = Localization.Get("xuiSearchResultsLabelItems", string.Empty);
		strLblResults = Localization.Get("xuiSearchResultsTotal", string.Empty);
	}

	private void BtnUnlockHidden_OnHover(XUiController _sender, OnHoverEventArgs _e)
	{
		XUiC_ToolTip tooltipController = XUiC_ToolTip.Current;
		string toolTip;
		if (_e.IsOver)
		{
			toolTip = tooltipUnlockHidden;
		}
		else
		{
			toolTip = string.Empty;
		}
		tooltipController.ToolTip = toolTip;
	}

	private void BtnColorSwap_OnHover(XUiController _sender, OnHoverEventArgs _e)
	{
		XUiC_ToolTip tooltipController = XUiC_ToolTip.Current;
		string toolTip;
		if (_e.IsOver)
		{
			toolTip = tooltipCategoryAll;
		}
		else
		{
			toolTip = string.Empty;
		}
		tooltipController.ToolTip = toolTip;
	}

	private void TxtSearch_OnChangeHandler(XUiController _sender, string _text)
	{
		// New search text always sends the view back to the first page and the All category before
		// the list is rebuilt and filtered.
		Page = 0;
		creativeStackGrid.Page = 0;
		SearchType = SearchTypes.All;
		UpdateFilteredItems(txtSearch.Text);
		FilterByName(_text);
		creativeStackGrid.SetSlots(filteredItems.ToArray());
	}

	private void BtnAll_OnPress(XUiController _sender, EventArgs _e)
	{
		SearchType = SearchTypes.All;
		UpdateFilteredItems(txtSearch.Text);
		IsDirty = true;
	}

	private void BtnItems_OnPress(XUiController _sender, EventArgs _e)
	{
		SearchType = SearchTypes.Items;
		UpdateFilteredItems(txtSearch.Text);
		IsDirty = true;
	}

	private void BtnBlocks_OnPress(XUiController _sender, EventArgs _e)
	{
		SearchType = SearchTypes.Blocks;
		UpdateFilteredItems(txtSearch.Text);
		IsDirty = true;
	}

	private void BtnUnlockHidden_OnPress(XUiController _sender, EventArgs _e)
	{
		((XUiV_Button)btnUnlockHidden.ViewComponent).Selected = !simpleClickMode;
		simpleClickMode = !simpleClickMode;
		foreach (XUiC_CreativeStack stack in creativeStackGrid.GetChildrenByType<XUiC_CreativeStack>())
		{
			stack.SimpleClick = simpleClickMode;
		}
	}

	private void BtnColorSwap_OnPress(XUiController _sender, EventArgs _e)
	{
		((XUiV_Button)btnColorSwap.ViewComponent).Selected = !includeUserHidden;
		includeUserHidden = !includeUserHidden;
		// A rebuild is needed because this flag decides which entries are listed.
		UpdateFilteredItems(txtSearch.Text);
	}

	private void OnScroll(XUiController _sender, OnScrollEventArgs _e)
	{
		// A positive delta pages back; zero or negative pages forward.
		if (_e.Delta > 0f)
		{
			BtnPageUp_OnPress(this, new EventArgs());
		}
		else
		{
			BtnPageDown_OnPress(this, new EventArgs());
		}
	}

	private void BtnPageUp_OnPress(XUiController _sender, EventArgs _e)
	{
		if (page > 0)
		{
			Page--;
			creativeStackGrid.Page = page;
		}
	}

	private void BtnPageDown_OnPress(XUiController _sender, EventArgs _e)
	{
		// With pageLength 10 and 25 matches, pages 0 to 2 are reachable, since 3 * 10 is not below
		// 25; the last page shows entries 20 to 24.
		if ((page + 1) * pageLength < filteredItems.Count)
		{
			Page++;
			creativeStackGrid.Page = page;
		}
	}

	private void UpdateFilteredItems(string searchForText)
	{
		// A null search text is treated as empty, which keeps every entry.
		if (searchForText == null)
		{
			searchForText = string.Empty;
		}
		allItems.Clear();
		switch (searchType)
		{
		case SearchTypes.All:
			allItems.AddRange(GetAllItemsAndBlocks(includeUserHidden));
			break;
		case SearchTypes.Blocks:
			allItems.AddRange(GetAllBlocks(includeUserHidden));
			break;
		case SearchTypes.Items:
			allItems.AddRange(GetAllItems(includeUserHidden));
			break;
		}
		// Read on each rebuild, so the page size follows the grid's current slot count.
		pageLength = creativeStackGrid.Length;
		Page = 0;
		creativeStackGrid.Page = 0;
		FilterByName(searchForText);
		creativeStackGrid.SetSlots(filteredItems.ToArray());
	}

	public void FilterByName(string _name)
	{
		filteredItems.Clear();
		for (int i = 0; i < allItems.Count; i++)
		{
			// Empty text keeps every entry; otherwise an entry stays if its internal name or
			// display name contains the text ignoring case, or if the trimmed text equals its
			// numeric id.
			if (_name != string.Empty)
			{
				ItemClass itemClass = ItemClass.GetForId(allItems[i].itemValue.type);
				string displayName = itemClass.localizedName;
				if (itemClass.IsBlock())
				{
					// Blocks take their display name from the block table and other entries from
					// the item class; when none is set, the internal name is looked up in
					// localization.
					displayName = Block.list[allItems[i].itemValue.type].GetLocalizedBlockName();
				}
				if (displayName == null)
				{
					displayName = Localization.Get(itemClass.Name, string.Empty);
				}
				if (!(_name == string.Empty))
				{
					if (!itemClass.Name.ToLower().Contains(_name.ToLower()))
					{
						if (!displayName.ToLower().Contains(_name.ToLower()))
						{
							// Blocks match on their raw type id, while items match on their type
							// minus Block.ItemsStartHere, so an item whose type is
							// Block.ItemsStartHere + 5 is found by typing 5.
							if (!itemClass.IsBlock() || !(allItems[i].itemValue.type.ToString() == _name.Trim()))
							{
								if (itemClass.IsBlock())
								{
									continue;
								}
								if ((allItems[i].itemValue.type - Block.ItemsStartHere).ToString() != _name.Trim())
								{
									continue;
								}
							}
						}
					}
				}
				filteredItems.Add(allItems[i]);
			}
			else
			{
				filteredItems.Add(allItems[i]);
			}
		}
		// The total label is the localized template in upper case with the match count as its
		// first argument.
		lblResults.Text = string.Format(strLblResults.ToUpper(), filteredItems.Count.ToString());
	}

	public ItemStack[] GetAllItemsAndBlocks(bool _bShowUserHidden = false)
	{
		// Each list builder also sets the category heading, so the heading follows whichever
		// builder UpdateFilteredItems calls.
		lblDocs.Text = strLblDocsAll.ToUpper();
		List<ItemStack> stacks = new List<ItemStack>();
		// Ids below Block.ItemsStartHere are blocks and need a non-null Block.list entry; ids from
		// there up are items; each kind is checked against its own hidden flag.
		for (int i = 0; i < Block.ItemsStartHere + ItemClass.list.Length; i++)
		{
			if (i < Block.ItemsStartHere && (Block.list[i] == null || (Block.list[i].bUserHidden && !_bShowUserHidden)))
			{
				continue;
			}
			ItemClass itemClass = ItemClass.GetForId(i);
			if (itemClass == null || (i >= Block.ItemsStartHere && itemClass.UserHidden.Value && !_bShowUserHidden))
			{
				continue;
			}
			// Each entry is a full stack of the class's Stacknumber, carrying the class's initial
			// metadata.
			ItemValue itemValue = new ItemValue(i, true);
			itemValue.Meta = ItemClass.GetForId(itemValue.type).GetInitialMetadata(itemValue);
			stacks.Add(new ItemStack(itemValue, ItemClass.GetForId(i).Stacknumber.Value));
		}
		return stacks.ToArray();
	}

	public ItemStack[] GetAllItems(bool _bShowUserHidden = false)
	{
		lblDocs.Text = strLblDocsItems.ToUpper();
		List<ItemStack> stacks = new List<ItemStack>();
		for (int i = Block.ItemsStartHere; i < Block.ItemsStartHere + ItemClass.list.Length; i++)
		{
			ItemClass itemClass = ItemClass.GetForId(i);
			if (itemClass == null || (itemClass.UserHidden.Value && !_bShowUserHidden))
			{
				continue;
			}
			ItemValue itemValue = new ItemValue(i, true);
			itemValue.Meta = ItemClass.GetForId(itemValue.type).GetInitialMetadata(itemValue);
			stacks.Add(new ItemStack(itemValue, ItemClass.GetForId(i).Stacknumber.Value));
		}
		return stacks.ToArray();
	}

	public ItemStack[] GetAllBlocks(bool _bShowUserHidden = false)
	{
		lblDocs.Text = strLblDocsBlocks.ToUpper();
		List<ItemStack> stacks = new List<ItemStack>();
		for (int i = 0; i < Block.ItemsStartHere; i++)
		{
			if (Block.list[i] != null && (!Block.list[i].bUserHidden || _bShowUserHidden))
			{
				ItemClass itemClass = ItemClass.GetForId(i);
				if (itemClass != null)
				{
					ItemValue itemValue = new ItemValue(i, true);
					itemValue.Meta = ItemClass.GetForId(itemValue.type).GetInitialMetadata(itemValue);
					stacks.Add(new ItemStack(itemValue, ItemClass.GetForId(i).Stacknumber.Value));
				}
			}
		}
		return stacks.ToArray();
	}

	public override void OnOpen()
	{
		base.OnOpen();
		// The grid is filled before the permission check. The window stays open if either the game
		// stat or the game preference enables the creative menu; otherwise every open window is
		// closed.
		txtSearch.SetSelected();
		UpdateFilteredItems(txtSearch.Text);
		IsDirty = true;
		if (GameStats.GetBool(EnumGameStats.IsCreativeMenuEnabled))
		{
			return;
		}
		if (GamePrefs.GetBool(EnumGamePrefs.CreativeMenuEnabled))
		{
			return;
		}
		GameManager.Instance.windowManager.CloseAllOpenWindows(null);
	}

	public override void OnClose()
	{
		base.OnClose();
		// Clears any tooltip left by the hover handlers.
		XUiC_ToolTip.Current.ToolTip = string.Empty;
	}
}
