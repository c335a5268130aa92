/*
 * The backpack: a fixed number of item slots. Items are added onto stacks of their kind first, then
 * into empty slots; counting and taking out go over all slots. The slot helpers serve the toolbelt
 * (Inventory) too.
 */
public class Bag
{
	private const int cSlotCount = 32;

	// The backpack window's grid while it shows this bag.
	public NGuiInvGrid invGrid;

	private ItemStack[] items = ItemStack.CreateArray(cSlotCount);

	// Raised when the bag's items are set, added or taken out.
	public event XUiEvent_BackpackItemsChangedInternal OnBackpackItemsChangedInternal;

	// Every entity has a bag; only the local player's is shown and filled by hand.
	public Bag(bool _isLocalPlayer)
	{
	}

	public ItemStack[] GetSlots()
	{
		return items;
	}

	public void SetSlots(ItemStack[] _items)
	{
		items = _items;
		onChanged();
	}

	public bool AddItem(ItemStack _stack)
	{
		bool added = AddToSlots(items, items.Length, _stack);
		onChanged();
		return added;
	}

	public int DecItem(ItemValue _itemValue, int _count)
	{
		int taken = DecFromSlots(items, items.Length, _itemValue, _count);
		onChanged();
		return taken;
	}

	private void onChanged()
	{
		if (OnBackpackItemsChangedInternal != null)
		{
			OnBackpackItemsChangedInternal();
		}
	}

	public int GetItemCount(ItemValue _itemValue, bool _bConsiderTexture = false, bool _bOnlyThisQuality = false)
	{
		return CountInSlots(items, items.Length, _itemValue, _bOnlyThisQuality);
	}

	public bool CanTakeItem(ItemStack _stack)
	{
		return CanTakeInSlots(items, items.Length, _stack);
	}

	/// <summary>
	/// Adds the stack to the first _slotCount slots, onto stacks of its kind first. What found room
	/// is taken off the stack; true when all of it did.
	/// </summary>
	internal static bool AddToSlots(ItemStack[] _slots, int _slotCount, ItemStack _stack)
	{
		if (_stack.IsEmpty())
		{
			return true;
		}
		for (int i = 0; i < _slotCount && _stack.count > 0; i++)
		{
			int moved = _slots[i].StackTransferCount(_stack);
			_slots[i].count += moved;
			_stack.count -= moved;
		}
		for (int i = 0; i < _slotCount && _stack.count > 0; i++)
		{
			if (_slots[i].IsEmpty())
			{
				_slots[i] = _stack.Clone();
				_stack.count = 0;
			}
		}
		return _stack.count == 0;
	}

	internal static bool CanTakeInSlots(ItemStack[] _slots, int _slotCount, ItemStack _stack)
	{
		int left = _stack.count;
		for (int i = 0; i < _slotCount && left > 0; i++)
		{
			left -= _slots[i].IsEmpty() ? left : _slots[i].StackTransferCount(_stack);
		}
		return left <= 0;
	}

	/// <summary>
	/// Takes up to _count items of that kind out of the slots; returns how many it took.
	/// </summary>
	internal static int DecFromSlots(ItemStack[] _slots, int _slotCount, ItemValue _itemValue, int _count)
	{
		int taken = 0;
		for (int i = 0; i < _slotCount && taken < _count; i++)
		{
			if (!_slots[i].IsEmpty() && _slots[i].itemValue.type == _itemValue.type)
			{
				int n = Utils.FastMin(_count - taken, _slots[i].count);
				_slots[i].count -= n;
				taken += n;
				if (_slots[i].count == 0)
				{
					_slots[i] = ItemStack.Empty.Clone();
				}
			}
		}
		return taken;
	}

	internal static int CountInSlots(ItemStack[] _slots, int _slotCount, ItemValue _itemValue, bool _bOnlyThisQuality)
	{
		int count = 0;
		for (int i = 0; i < _slotCount; i++)
		{
			if (!_slots[i].IsEmpty() && _slots[i].itemValue.type == _itemValue.type && (!_bOnlyThisQuality || _slots[i].itemValue.Quality == _itemValue.Quality))
			{
				count += _slots[i].count;
			}
		}
		return count;
	}
}
