/*
 * One inventory slot. It shows its stack through bindings (itemicon, itemcount, itemtint,
 * hasitem, selected) and raises SlotChangedEvent whenever the stack is set. A press picks the
 * slot's stack up into the drag-and-drop hand, puts the carried stack down, merges it into a stack
 * of the same item or swaps the two, and shows the slot in the item info window.
 */
using UnityEngine;

public class XUiC_ItemStack : XUiC_SelectableEntry
{
	public enum StackLocationTypes
	{
		Backpack,
		ToolBelt,
		LootContainer,
		Merge
	}

	public enum LockTypes
	{
		None
	}

	protected ItemStack itemStack = ItemStack.Empty.Clone();

	private bool toolLock;

	public int SlotNumber;

	public StackLocationTypes StackLocation;

	public XUiC_ItemInfoWindow InfoWindow;

	/// <summary>
	/// A take-only slot gives its stack away but accepts none.
	/// </summary>
	public bool TakeOnly;

	public int RepairAmount;

	public event XUiEvent_SlotChangedEventHandler SlotChangedEvent;

	public event XUiEvent_ToolLockChangeEventHandler ToolLockChangedEvent;

	public event XUiEvent_LockChangeEventHandler LockChangedEvent;

	public event XUiEvent_TimeIntervalElapsedEventHandler TimeIntervalElapsedEvent;

	public ItemStack ItemStack
	{
		get
		{
			return itemStack;
		}
		set
		{
			itemStack = value;
			RefreshBindings(false);
			if (SlotChangedEvent != null)
			{
				SlotChangedEvent(SlotNumber, itemStack);
			}
		}
	}

	/// <summary>
	/// Crafting, repairing and scrapping go through the crafting queue, so no slot is locked.
	/// </summary>
	public bool StackLock
	{
		get
		{
			return false;
		}
	}

	public bool ToolLock
	{
		get
		{
			return toolLock;
		}
		set
		{
			toolLock = value;
			if (ToolLockChangedEvent != null)
			{
				ToolLockChangedEvent(SlotNumber, itemStack, value);
			}
		}
	}

	public void UnlockStack()
	{
		if (LockChangedEvent != null)
		{
			LockChangedEvent(LockTypes.None, this);
		}
	}

	public override void Init()
	{
		base.Init();
		viewComponent.EventOnPress = true;
	}

	/// <summary>
	/// Whether the carried stack may be put into this slot.
	/// </summary>
	protected virtual bool CanSwap(ItemStack _stack)
	{
		return !TakeOnly && !StackLock;
	}

	protected override void OnPressed(OnPressEventArgs _e)
	{
		base.OnPressed(_e);
		ItemStack carried = XUiC_DragAndDropWindow.CurrentStack;
		if (carried.IsEmpty())
		{
			if (!itemStack.IsEmpty() && !StackLock)
			{
				XUiC_DragAndDropWindow.CurrentStack = itemStack;
				ItemStack = ItemStack.Empty.Clone();
			}
		}
		else if (CanSwap(carried))
		{
			if (!itemStack.IsEmpty() && itemStack.itemValue.type == carried.itemValue.type && !itemStack.itemValue.HasQuality)
			{
				// Fills this stack up to the item's stack size; the rest stays in the hand.
				int moved = Mathf.Min(carried.count, ItemClass.GetForId(itemStack.itemValue.type).Stacknumber.Value - itemStack.count);
				ItemStack merged = itemStack.Clone();
				merged.count += moved;
				carried.count -= moved;
				XUiC_DragAndDropWindow.CurrentStack = (carried.count > 0) ? carried : ItemStack.Empty.Clone();
				ItemStack = merged;
			}
			else
			{
				XUiC_DragAndDropWindow.CurrentStack = itemStack;
				ItemStack = carried;
			}
		}
		if (InfoWindow != null)
		{
			InfoWindow.SetItemInfo(this);
		}
	}

	/// <summary>
	/// Sends the stack to the other part of the inventory: backpack to toolbelt, toolbelt to
	/// backpack, anything else to the player's inventory.
	/// </summary>
	public void HandleMoveToPreferredLocation()
	{
		if (itemStack.IsEmpty() || StackLock)
		{
			return;
		}
		EntityPlayer player = XUiM_Player.GetPlayer();
		bool moved;
		if (StackLocation == StackLocationTypes.Backpack)
		{
			moved = player.inventory.AddItem(itemStack);
		}
		else if (StackLocation == StackLocationTypes.ToolBelt)
		{
			moved = player.bag.AddItem(itemStack);
		}
		else
		{
			moved = XUi.Instance.PlayerInventory.AddItem(itemStack, true);
		}
		if (moved)
		{
			ItemStack = ItemStack.Empty.Clone();
		}
	}

	protected override void SelectedChanged(bool _isSelected)
	{
		RefreshBindings(false);
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		if (_binding.FieldName == "selected")
		{
			_value = Selected.ToString();
			return true;
		}
		return StackBindingValue(itemStack, ref _value, _binding.FieldName);
	}

	/// <summary>
	/// The bindings every kind of item slot shows: hasitem, itemicon, itemcount and itemtint.
	/// </summary>
	public static bool StackBindingValue(ItemStack _stack, ref string _value, string _fieldName)
	{
		ItemClass itemClass = (_stack == null || _stack.IsEmpty()) ? null : ItemClass.GetForId(_stack.itemValue.type);
		switch (_fieldName)
		{
		case "hasitem":
			_value = (itemClass != null).ToString();
			return true;
		case "itemicon":
			_value = (itemClass != null) ? itemClass.GetIconName() : string.Empty;
			return true;
		case "itemcount":
			_value = (itemClass != null && _stack.count > 1) ? _stack.count.ToString() : string.Empty;
			return true;
		case "itemtint":
		{
			Color32 color = (itemClass != null) ? itemClass.GetIconTint() : (Color32)Color.white;
			_value = string.Format("{0},{1},{2},{3}", color.r, color.g, color.b, color.a);
			return true;
		}
		default:
			return false;
		}
	}
}
