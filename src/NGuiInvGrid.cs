/*
 * Drives a paged NGUI inventory grid: one flat ItemStack array is shown a page of row*col slots at
 * a time. Slot GameObjects are built once in Awake, and SetPage refills them whenever the content
 * or the page changes. Item changes go through SetItemInSlot, which writes the array and, for the
 * visible page, rebuilds or recounts the draggable item object under the slot. The add and
 * transfer methods top up existing stacks before using empty slots, and they collect the touched
 * indices so events and slot refreshes run afterward. Registered listeners are told of additions
 * and removals, and a static recursive walk switches slot and item colliders across the
 * drag-and-drop UI tree.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class NGuiInvGrid : MonoBehaviour
{
	/// <summary>
	/// The "Grid" child found in Awake; its children are the slot objects, addressed by position
	/// within the current page.
	/// </summary>
	protected Transform grid;
	protected UIGrid uiGrid;

	public Transform prefabItem;
	public Transform prefabSlot;

	public Transform LabelPageCount;
	public Transform LabelItemFromTo;
	public Transform ButtonPageUp;
	public Transform ButtonPageDown;

	public Transform InvGridQuickDrop;
	public Transform InvGridQuickDrop2;

	public bool EnableSlotBackground = false;
	public bool EnableHighlightWhenDropable = false;
	public bool IsShowItemId = false;
  
	public AudioClip PlaceSound = null;
	public AudioClip TakeSound = null;

	//use this for dynamic inventory change (onto equipment icons for instance)
	public NGuiInvGrid UiGridQuickTake;
	public NGuiInvGrid UiGridQuickTake2;

	/// <summary>
	/// Zero-based current page, clamped by SetPage to the range 0 to numPages-1.
	/// </summary>
	protected int curPageIdx = 0;
	protected int numPages = 0;
	
	public int row = 10;  
	public int col = 13;

	/// <summary>
	/// Backing array for every page; it may be longer than row*col, and the extra entries fall onto
	/// later pages.
	/// </summary>
	protected ItemStack[] items;

	public bool IsDropable = true;
	public bool IsMuteable = true;
	public bool IsExchangeable = true;

	private UILabel labelPageCount;
	private UILabel labelItemFromTo;

	/// <summary>
	/// Until this is set, SetContent and SetItemInSlot only touch the array and leave the slot
	/// objects alone.
	/// </summary>
	protected bool slotsCreated = false;

	private bool _isLocked = false;

    protected HashSet<IInvGridChangedListener> listeners = new HashSet<IInvGridChangedListener>();

	/// <summary>
	/// The order matters: slots must exist and slotsCreated must be set before SetContent, or the
	/// first page would not be drawn. GetItemStack supplies an empty row*col array if none was
	/// assigned.
	/// </summary>
	protected virtual void Awake()
	{
		grid = transform.Find("Grid");
		uiGrid = grid.gameObject.GetComponent<UIGrid>();
		uiGrid.maxPerLine = col;

		if (InvGridQuickDrop != null)
		{
			if(InvGridQuickDrop.GetComponent<NGuiInvGrid>() != null)
				UiGridQuickTake = InvGridQuickDrop.GetComponent<NGuiInvGrid>();
		}
		if (InvGridQuickDrop2 != null)
		{
			if (InvGridQuickDrop2.GetComponent<NGuiInvGrid>() != null)
				UiGridQuickTake2 = InvGridQuickDrop2.GetComponent<NGuiInvGrid>();
		}

		if (LabelPageCount)
		{
			labelPageCount = LabelPageCount.GetComponent<UILabel>();
		}
		if (LabelItemFromTo)
		{
			labelItemFromTo = LabelItemFromTo.GetComponent<UILabel>();
		}

		createSlots();

		slotsCreated = true;

		SetContent(GetItemStack());
	}

	/// <summary>
	/// If a drag is in progress when the grid is disabled, the dragged item is handed to
	/// DropInWorld.
	/// </summary>
	protected virtual void OnDisable()
	{
		bool isDragging = NGuiDragAndDropItemRoot.item != null && NGuiDragAndDropItemRoot.item.IsDragging();
		if (isDragging)
		{
			NGuiDragAndDropItemRoot.item.DropInWorld();
		}
	}

	protected virtual void createSlots()
	{
		// Each child is unparented before Destroy because Destroy only takes effect at the end of
		// the frame, so childCount and GetChild indices match the new slots straight away.
		for (int i = grid.childCount - 1; i >= 0; i--)	// clear existing
		{
			Transform t = grid.GetChild(i);
			t.parent = null;
			GameObject.Destroy(t.gameObject);
		}
		
		for (int j = 0; j < row * col; ++j)
		{
			GameObject gridItem = NGUITools.AddChild(grid.gameObject, prefabSlot.gameObject);
			gridItem.transform.Find("SlotBackground").gameObject.SetActive(EnableSlotBackground);
			gridItem.transform.name = "slot";
			// Slot colliders start disabled; they are switched on only while something is being
			// dragged.
			gridItem.GetComponent<Collider>().enabled = false;
			
			NGuiDragAndDropContainer c = gridItem.GetComponent<NGuiDragAndDropContainer>();
			c.grid = this;

			// In the editor the indices run backwards, so on a 10x13 grid the first slot gets 129
			// and the last gets 0; in a build slot j gets j. SetItemInSlot later overwrites Index
			// for each slot it refreshes.
			if (Application.isEditor)
				c.Index = row * col - j - 1;
			else
				c.Index = j;
		}

		uiGrid.maxPerLine = col;
		uiGrid.repositionNow = true;
	}

	/// <summary>
	/// A null array counts as empty; otherwise the result is false as soon as any stack is
	/// non-empty.
	/// </summary>
	public bool IsItemStackEmpty()
	{
		if (items == null)
			return true;

		for (int i = 0; i < items.Length; ++i)
		{
			if (!items[i].IsEmpty())
				return false;
		}
		return true;
	}

	public virtual ItemStack[] GetItemStack()
	{
		if (items == null)
			items = ItemStack.CreateArray(row * col);
		return items;
	}
	
	/// <summary>
	/// Clears the stacks in place, needs a non-null array, and does not redraw the slots.
	/// </summary>
	public void ClearItemStack()
	{
		for (int i = 0; i < items.Length; ++i)
		{
			items[i].Clear();
		}
	}
	
	public virtual void SetContent(ItemStack[] _items)
	{
		SetContent(_items, false);
	}

	/// <summary>
	/// numPages is the rounded-up quotient: 135 items on a 130-slot grid gives 1 + 1 = 2 pages, and
	/// an empty array gives 0. Once slots exist the current page is redrawn, and it is kept unless
	/// _bResetPage is set.
	/// </summary>
	public virtual void SetContent(ItemStack[] _items, bool _bResetPage)
	{
		items = _items;
		numPages = items.Length / (row * col) + (((items.Length % (row * col)) != 0) ? 1 : 0);
		if (slotsCreated)
		{
			if (_bResetPage)
				curPageIdx = 0;

            SetPage(curPageIdx);
		}
	}
	
	public int GetPage()
	{
		return curPageIdx;
	}
	
	public void SetPage(int _pageIdx)
	{
		curPageIdx = _pageIdx;
		// With zero pages this first yields -1, and the next check lifts it to 0, so the index
		// never goes negative.
		if (curPageIdx >= numPages)
		{
			curPageIdx = numPages - 1;
		}
		if (curPageIdx < 0)
		{
			curPageIdx = 0;
		}
		
		if (labelPageCount)
			labelPageCount.text = string.Format("{0}/{1}", curPageIdx + 1, numPages);;

		if (ButtonPageUp)
		{
			if (ButtonPageUp.GetComponent<UIButton>())
				ButtonPageUp.GetComponent<UIButton>().isEnabled = curPageIdx > 0;
		}
		if (ButtonPageDown)
		{
			if (ButtonPageDown.GetComponent<UIButton>())
				ButtonPageDown.GetComponent<UIButton>().isEnabled = curPageIdx < numPages - 1;
		}

		// Pushes each stack of the page into its slot and tracks the lowest and highest
		// itemValue.type seen; i carries over into the next loop.
		int i;
		int minType = Int32.MaxValue;
		int maxType = Int32.MinValue;
		for (i = curPageIdx * (row * col); i < items.Length && i < (curPageIdx + 1) * (row * col); ++i)
		{
			SetItemInSlot(i, items[i]);
			minType = Utils.FastMin(minType, items[i].itemValue.type);
			maxType = Utils.FastMax(maxType, items[i].itemValue.type);
		}

		// Fills the rest of a partial last page with fresh empty clones. For page 1 of 135 items
		// on 130 slots, indices 130-134 come from the array and 135-259 are empty; SetItemInSlot
		// skips the array write for those.
		for (; i < (curPageIdx + 1) * (row * col); ++i)
			SetItemInSlot(i, ItemStack.Empty.Clone());

		if (labelItemFromTo)
		{
			// Types at or above Block.ItemsStartHere are shifted down by that amount before they
			// are shown in the label.
			if (minType >= Block.ItemsStartHere)
				minType -= Block.ItemsStartHere;
			if (maxType >= Block.ItemsStartHere)
				maxType -= Block.ItemsStartHere;
			labelItemFromTo.text = string.Format("{0} - {1}", minType, maxType);
		}
	}

	/// <summary>
	/// The walk starts at the parent of the drag root, so every grid under that parent is visited.
	/// </summary>
	public static void EnableSlotColliders(bool _bEnable)
	{
		SetSlotCollidersRecursive(NGuiDragAndDropItemRoot.root.parent, _bEnable, true);
	}

	/// <summary>
	/// reallyEnable becomes false at any grid whose IsDropEnabled is false and stays false for all
	/// its descendants. Container slots get colliders only when both _bEnable and reallyEnable
	/// hold, and item objects get the opposite of _bEnable, so a drag targets slots and idle clicks
	/// target items.
	/// </summary>
	private static void SetSlotCollidersRecursive(Transform model, bool _bEnable, bool _ReallyEnable)
	{
		NGuiInvGrid invGrid = model.GetComponent<NGuiInvGrid>();
		bool reallyEnable = invGrid != null && !invGrid.IsDropEnabled() ? false : _ReallyEnable;

		if (invGrid != null && invGrid.EnableHighlightWhenDropable)
			invGrid.EnableBackground(reallyEnable);
		
		int numChildren = model.childCount;

		for (int i = 0; i < numChildren; ++i)
		{
			Transform child = model.GetChild(i);
			NGuiDragAndDropContainer container = child.GetComponent<NGuiDragAndDropContainer>();
			if (container != null)
			{
				child.GetComponent<Collider>().enabled = _bEnable && reallyEnable;
			}

			if (child.GetComponent<NGuiDragAndDropItem>() != null)
				child.GetComponent<Collider>().enabled = !_bEnable;
			
			if (child.childCount > 0)
				SetSlotCollidersRecursive(child, _bEnable, reallyEnable);
		}
	}

	/// <summary>
	/// Removes at most one child: the first one whose name is not among the fixed slot parts; the
	/// break stops after that removal.
	/// </summary>
	private static void RemoveUndraggableChild(Transform model)
	{
		List<string> safeChildren = new List<string>() { "SlotBackground", "Icon", "cosmetic", "NameFxMarker", "HighlightBackground", "CountSprite" };
		for (int i = 0; i < model.childCount; ++i)
		{
			if (!safeChildren.Contains(model.GetChild(i).name))
			{
				Transform noDrag = model.GetChild(i);
				noDrag.parent = null;
				GameObject.Destroy(noDrag.gameObject);
				break;
			}
		}
	}

	/// <summary>
	/// The array write is skipped for negative or out-of-range indices, but the page check still
	/// runs, so slots past the array end are still drawn. The index is then made page-relative: 135
	/// with 130 per page gives slot 5.
	/// </summary>
	public virtual void SetItemInSlot(int _idx, ItemStack _itemStack)
	{
		if (_idx >= 0)
		{
			if (_idx < items.Length)
			{
				items[_idx] = _itemStack;
			}
		}
		if (_idx < curPageIdx * (row * col) || _idx >= (curPageIdx + 1) * (row * col))
		{
			// Item not in current page; ignore
			return;
		}

		if (!slotsCreated)
			return;

		_idx %= (row * col); // Adjust to index within the page

		Transform slot = grid.GetChild (_idx);
		Transform icon = slot.transform.FindChild("Icon");
		if (icon != null)
		{
			UIBasicSprite s = icon.GetComponent<UIBasicSprite>();
			if (s != null)
			{
				if (!_itemStack.itemValue.IsEmpty()) //make sure there is an actual item present
				{
					string iconName = ItemClass.GetForId(_itemStack.itemValue.type).IsBlock() ? Block.list[_itemStack.itemValue.ToBlockValue().type].GroupNames[0] : ItemClass.GetForId(_itemStack.itemValue.type).Groups[0];
					s.color = Color.black;
					s.gameObject.SetActive(true);
				}
			}
		}

		NGuiDragAndDropContainer c = slot.GetComponent<NGuiDragAndDropContainer>();
		// Sets Index back to the absolute array index, e.g. 5 + 1 * 130 = 135, which also replaces
		// the editor's reversed numbering for this slot.
		c.Index = _idx + GetPage() * (col * row);

		NGuiDragAndDropItem item = SetItemInSlot(this, slot.gameObject, _itemStack);
	}

	/// <summary>
	/// Keeps the existing item object when the stack matches, or when only the count differs for
	/// the same type. Otherwise it removes the old child and, for a non-empty stack with a non-zero
	/// count, adds a new item from prefabItem.
	/// </summary>
	public static NGuiDragAndDropItem SetItemInSlot(NGuiInvGrid _invGrid, GameObject _goSlot, ItemStack _itemStack)
	{
		NGuiDragAndDropItem item = _goSlot.GetComponentInChildren<NGuiDragAndDropItem>();

		// check if the slot already holds an item
		if (item != null)
		{
			ItemStack itemStack = item.GetItemStack().Clone();
			if (itemStack == _itemStack)
				return item;

			// check if it only needs a count change
			if (itemStack.itemValue.type == _itemStack.itemValue.type && itemStack.count != _itemStack.count)
			{
				item.SetItemStack(_itemStack);
				return item;
			}
		}

		// not the case, continue normally
		bool isBeingDragged = NGuiDragAndDropItemRoot.item != null && NGuiDragAndDropItemRoot.item.IsDragging();

		// destroy that item
		RemoveUndraggableChild(_goSlot.transform);

		Transform icon = _goSlot.transform.FindChild("Icon");
		if (icon != null)
		{
			UIBasicSprite s = icon.GetComponent<UIBasicSprite>();
			if (s != null)
			{
				ItemClass itemClass = ItemClass.GetForId(_itemStack.itemValue.type);

				string iconName = "";
				if (itemClass != null)
				{
					iconName = itemClass.IsBlock() ? Block.list[_itemStack.itemValue.ToBlockValue().type].GroupNames[0] : itemClass.Groups[0];
				}

				s.color = Color.black;
				s.gameObject.SetActive(true);
			}
		}

		if (!_itemStack.IsEmpty()) {
			if (!_itemStack.count.Equals(0))
			{
				GameObject go = NGUITools.AddChild(_goSlot, _invGrid.prefabItem.gameObject);
				go.transform.localPosition = new Vector3(0, 0, 0);
				item = go.GetComponent<NGuiDragAndDropItem>();
				item.SetItemStack(_itemStack);
				go.GetComponent<Collider>().enabled = !isBeingDragged;
			}
		}

		// While a drag is in progress, the new item's collider stays off and the slot collider is
		// on only if this grid accepts drops.
		_goSlot.GetComponent<Collider>().enabled = isBeingDragged && _invGrid.IsDropEnabled();
		
		return item;
	}

	/// <summary>
	/// Only IsMuteable grids clear the array entry; listeners receive the stack as it was before
	/// clearing, and the visible slot's icon is made transparent.
	/// </summary>
	public virtual void OnItemRemoved(int _idx)
	{
		ItemStack _itemStack = items[_idx];

		if (IsMuteable)
		{
			items[_idx] = ItemStack.Empty.Clone();
		}

		// A page-relative index that is negative, or not below the slot count, means the item is
		// off the current page, so only the array and the listeners are updated.
		int slotIdx = _idx - curPageIdx * (row * col);
		if (grid != null)
		{
			if (slotIdx >= 0 && grid.childCount > slotIdx)
			{
				Transform trans = grid.GetChild (slotIdx);
				if (trans != null)
				{
					Transform icon = trans.FindChild("Icon");
					if (icon != null)
					{
						UIBasicSprite s = icon.GetComponent<UIBasicSprite>();
						if (s != null)
						{
							s.color = Color.clear;
							s.gameObject.SetActive(true);
						}
					}
				}
			}
		}

		foreach (IInvGridChangedListener listener in listeners)
			listener.OnInvGridItemRemoved(this, _idx, _itemStack);
	}


	public virtual void OnItemCountChanged(int _idx, int _count)
	{

	}

	/// <summary>
	/// For IsMuteable grids the array is grown to _idx+1 when needed, copying the old entries into
	/// a fresh CreateArray result, and then the stack is stored.
	/// </summary>
	public virtual void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		if (IsMuteable)
		{
			if (items.Length <= _idx)
			{
				ItemStack[] new_item_stacks = ItemStack.CreateArray(_idx + 1);
				System.Array.Copy(items, new_item_stacks, items.Length);
				items = new_item_stacks;
			}

			items[_idx] = _itemStack;
		}

		int slotIdx = _idx - curPageIdx * (row * col);
        if (grid != null)
		{
			if (slotIdx >= 0 && grid.childCount > slotIdx)
			{
				Transform trans = grid.GetChild (slotIdx);
				if (trans != null)
				{
					Transform icon = trans.FindChild("Icon");
					if (icon != null)
					{
						UIBasicSprite s = icon.GetComponent<UIBasicSprite>();
						if (s != null)
						{
							string iconName = ItemClass.GetForId(_itemStack.itemValue.type).IsBlock() ? Block.list[_itemStack.itemValue.ToBlockValue().type].GroupNames[0] : ItemClass.GetForId(_itemStack.itemValue.type).Groups[0];
							s.color = Color.black;
							s.gameObject.SetActive(true);
						}
					}
				}
			}
		}

		foreach (IInvGridChangedListener listener in listeners)
			listener.OnInvGridItemAdded(this, _idx, _itemStack);
	}
	
	/// <summary>
	/// Repeats the transfer until the stack is used up or a pass places nothing. _itemStack is
	/// reduced by what was placed, so the caller sees the remainder. Returns true if any slot
	/// changed.
	/// </summary>
	public virtual bool AddItemStack(ref ItemStack _itemStack, bool canMakeNewStack)
	{
		HashSet<int> updatedSlots = new HashSet<int>();
		while (_itemStack.count > 0)
		{
			if (!TransferItemStackNoUpdate(ref _itemStack, updatedSlots, canMakeNewStack))
				break;
		}
		
		foreach (int idx in updatedSlots)
		{
			// call event
			OnItemAdded(idx, items[idx]);
			this.SetItemInSlot(idx, items[idx]);
		}
		
		return updatedSlots.Count > 0;
	}
	
	/// <summary>
	/// Treats a non-negative index from AddItemStackNoUpdate as success, then fires the events,
	/// redraws that slot and redraws the whole page.
	/// </summary>
	public virtual bool AddItemStackAllOrNone(ItemStack _itemStack)
	{
		int idx;
		if ((idx = AddItemStackNoUpdate(_itemStack)) >= 0)
		{
			// call event
			OnItemCountChanged(idx, items[idx].count);
			OnItemAdded(idx, items[idx]);
			this.SetItemInSlot(idx, items[idx]);
			UpdateContent();
			
			return true;
		}
		return false;
	}

	public virtual void UpdateContent()
	{
		SetContent(items);
	}
	
	/// <summary>
	/// Merging just adds the counts, with no type check and no stack limit.
	/// </summary>
	public int AddItemStackNoUpdate(int idx, ItemStack _itemStack)
	{
		if (items[idx].IsEmpty())
		{
			items[idx] = _itemStack;
		}
		else
		{
			items[idx].count += _itemStack.count;
		}
		return idx;
	}
	
	/// <summary>
	/// The position is mapped through a CraftingGrid of col by row; a position off the grid returns
	/// -1 and changes nothing.
	/// </summary>
	public int AddItemStackNoUpdate(Vector2i _gridPos, ItemStack _itemStack)
	{
		CraftingGrid _grid = new CraftingGrid(items, col, row);
		if (!_grid.IsOnGrid(_gridPos.x, _gridPos.y))
			return -1;
		
		int idx = _grid.GridPosToIdx(_gridPos.x, _gridPos.y);
		if (items[idx].IsEmpty())
		{
			items[idx] = _itemStack;
		}
		else
		{
			items[idx].count += _itemStack.count;
		}
		return idx;
	}

	/// <summary>
	/// The order is: merge into the bag, merge into the belt, open new stacks in the bag, then in
	/// the belt. It stops as soon as the stack is empty and reports whether any step changed
	/// something.
	/// </summary>
	public static bool TransferItemStackToBagAndBeltNoUpdate(NGuiInvGrid _bag, NGuiInvGrid _belt, ref ItemStack _itemStack, HashSet<int> _modifiedBagSlots = null, HashSet<int> _modifiedBeltSlots = null)
	{
		if (_itemStack.IsEmpty())
			return false;
		
		bool ret = _bag.TransferItemStackNoUpdate(ref _itemStack, _modifiedBagSlots, false);
		if (_itemStack.IsEmpty())
			return ret;

		ret |= _belt.TransferItemStackNoUpdate(ref _itemStack, _modifiedBeltSlots, false);
		if (_itemStack.IsEmpty())
			return ret;

		ret |= _bag.TransferItemStackNoUpdate(ref _itemStack, _modifiedBagSlots, true);
		if (_itemStack.IsEmpty())
			return ret;

        ret |= _belt.TransferItemStackNoUpdate(ref _itemStack, _modifiedBeltSlots, true);
		
		return ret;
	}
	
	/// <summary>
	/// The first pass tops up existing stacks by the amount StackTransferCount reports. If allowed,
	/// a second pass fills empty slots with clones capped at Stacknumber. For 25 items with a cap
	/// of 10 and one stack of 7, the stack takes 3, then empty slots get 10, 10 and 2.
	/// </summary>
	public virtual bool TransferItemStackNoUpdate(ref ItemStack _itemStack, HashSet<int> modifiedSlots, bool canMakeNewStack)
	{
		if (items == null)
			GetItemStack();

		bool foundSomeSlots = false;
		for (int k = 0; k < items.Length; k++)
		{
			int free = items[k].StackTransferCount(_itemStack);
			if (free > 0)
			{
				items[k].count += free;
				_itemStack.count -= free;

				if (modifiedSlots != null)
					modifiedSlots.Add(k);

				foundSomeSlots = true;
			}
			if (_itemStack.count < 1)
			{
				return foundSomeSlots;
			}
		}

		if (canMakeNewStack)
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i].IsEmpty())
				{
					items[i] = _itemStack.Clone();
					
					if (modifiedSlots != null)
						modifiedSlots.Add(i);

					// The clone carries the full count, so it is cut to the smaller of the class
					// stack size and what remains.
					items[i].count = Mathf.Min(ItemClass.list[_itemStack.itemValue.type].Stacknumber.Value, _itemStack.count);
					_itemStack.count -= items[i].count;
					if (_itemStack.count == 0)
					{
						return true;
					}
				}
			}
		}
		
		return foundSomeSlots;
	}

	/// <summary>
	/// Creates the array on first use, then delegates the placement to
	/// ItemStack.AddToItemStackArray.
	/// </summary>
	public virtual int AddItemStackNoUpdate(ItemStack _itemStack)
	{
		if (items == null)
			GetItemStack();

		return ItemStack.AddToItemStackArray(items, _itemStack);
	}

	/// <summary>
	/// Listeners are kept in a HashSet, so adding the same one twice registers it once.
	/// </summary>
	public void AddChangeListener(IInvGridChangedListener _listener)
	{
		listeners.Add(_listener);
	}
	
	public void RemoveChangeListener(IInvGridChangedListener _listener)
	{
		listeners.Remove(_listener);
	}

	public virtual bool IsDropEnabled()
	{
		return IsDropable;
	}

	public virtual bool IsDragEnabled()
	{
		return true;
	}

	public virtual bool CanSplitStack()
	{
		return true;
	}

	/// <summary>
	/// Here the lock flag is only stored and reported.
	/// </summary>
	public virtual void SetIsLocked(bool _locked)
	{
		_isLocked = _locked;
	}

	public virtual bool IsLocked()
	{
		return _isLocked;
	}

	public virtual bool IsRMBPickupSingleItem()
	{
		return false;
	}

	public virtual bool IgnoreStackLimits()
	{
		return false;
	}

	#region Preview Background Additions

	public void EnableBackground(bool _bEnable)
	{
    }

    public void EnableBackground(int _idx, bool _bEnable)
    {
    }
    
    public void EnableBackgroundPreview(int _idx, bool _bEnable, ItemValue _item)
    {
		EnableBackgroundPreview(_idx, _bEnable, _item, Color.white);
	}
	
    /// <summary>
    /// Shows a ghost preview in a slot, where _idx is a child index within the page. An empty item
    /// or _bEnable false hides the icon with alpha 0 and hides the tooltip. Otherwise the icon gets
    /// the item's sprite, a tint and half alpha, and the tooltip shows the localized item or block
    /// name.
    /// </summary>
    public void EnableBackgroundPreview(int _idx, bool _bEnable, ItemValue _item, Color _iconTint)
    {
        if (grid == null)
            return;

		Transform slot = grid.GetChild(_idx);
		if (slot)
		{
			Transform gridItemTooltipAnchor = slot.FindChild("HighlightBackground");
			
			if (_item.IsEmpty() || !_bEnable)
			{
				slot.FindChild ("Icon").GetComponent<UISprite>().alpha = 0;
				
				if (gridItemTooltipAnchor != null)
				{
					gridItemTooltipAnchor.gameObject.SetActive(false);
				}
			}
			else
			{
				slot.FindChild("Icon").GetComponent<UISprite>().spriteName = ItemClass.GetForId(_item.type).GetIconName();
				// White is treated as "no tint given", so a white request shows the item's own
				// tint instead.
				if (_iconTint == Color.white)
				{
					slot.FindChild("Icon").GetComponent<UISprite>().color = ItemClass.GetForId(_item.type).GetIconTint();
				}
				else
				{
					slot.FindChild("Icon").GetComponent<UISprite>().color = _iconTint;
				}
				slot.FindChild("Icon").GetComponent<UISprite>().alpha = 0.5f;

				// display tooltips below ghosted item icons
				if(gridItemTooltipAnchor != null)
				{
					gridItemTooltipAnchor.GetComponent<MonoPreviewIngredientTooltip>().SetIngredientName(!ItemClass.GetForId(_item.type).IsBlock() ? ItemClass.GetForId(_item.type).GetLocalizedItemName() : Block.list[Block.GetBlockValue(ItemClass.GetForId(_item.type).GetItemName()).type].GetLocalizedBlockName());
					gridItemTooltipAnchor.gameObject.SetActive(true);
				}
			}
		
		}
    }

    #endregion
}
