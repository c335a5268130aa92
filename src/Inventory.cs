/*
 * The toolbelt of an entity and the item it holds. Slots 0 to 7 are the toolbelt; slot 8 is a spare
 * slot for things held for a moment (an item being consumed, a vehicle's controls). An empty slot is
 * held as the entity's bare hand. The held item's actions run through the holding data: OnUpdate
 * updates them every tick and Execute triggers one.
 */
using System.Collections.Generic;

public class Inventory
{
	private const int cToolbeltSlots = 8;

	private const int cSlotCount = cToolbeltSlots + 1;

	private GameManager gameManager;

	private EntityAlive entity;

	private ItemStack[] slots = ItemStack.CreateArray(cSlotCount);

	private ItemStack bareHandStack = new ItemStack(ItemValue.None.Clone(), 1);

	private int focusedItemIdx;

	private ItemInventoryData holdingData;

	private bool flashlightOn;

	private List<IInventoryChangedListener> listeners = new List<IInventoryChangedListener>();

	public int holdingItemIdx;

	// Raised with the change listeners' call: a toolbelt slot was set, added to or taken from.
	public event XUiEvent_ToolbeltItemsChangedInternal OnToolbeltItemsChangedInternal;

	public Inventory(GameManager _gameManager, EntityAlive _entity)
	{
		gameManager = _gameManager;
		entity = _entity;
	}

	#region Holding

	/// <summary>
	/// The stack held: the one in the held slot, or the bare hand when that slot is empty.
	/// </summary>
	public ItemStack holdingItemStack
	{
		get
		{
			ItemStack stack = slots[holdingItemIdx];
			return stack.IsEmpty() ? bareHandStack : stack;
		}
	}

	public ItemClass holdingItem
	{
		get
		{
			return ItemClass.GetForId(holdingItemStack.itemValue.type);
		}
	}

	public ItemValue holdingItemItemValue
	{
		get
		{
			return holdingItemStack.itemValue;
		}
	}

	public ItemInventoryData holdingItemData
	{
		get
		{
			updateHoldingData(false);
			return holdingData;
		}
	}

	/// <summary>
	/// Makes the holding data fit the held stack: a new item starts being held (and the old one
	/// stops), the same item only follows its stack.
	/// </summary>
	private void updateHoldingData(bool _force)
	{
		ItemStack stack = holdingItemStack;
		if (!_force && holdingData != null && holdingData.slotIdx == holdingItemIdx && holdingData.itemValue.type == stack.itemValue.type)
		{
			holdingData.itemStack = stack;
			return;
		}
		if (holdingData != null)
		{
			runActions(holdingData, (ItemAction _action, ItemActionData _data) => _action.StopHolding(_data));
		}
		holdingData = new ItemInventoryData(ItemClass.GetForId(stack.itemValue.type), stack, gameManager, entity, holdingItemIdx);
		runActions(holdingData, (ItemAction _action, ItemActionData _data) => _action.StartHolding(_data));
	}

	private static void runActions(ItemInventoryData _data, System.Action<ItemAction, ItemActionData> _run)
	{
		if (_data.item == null)
		{
			return;
		}
		for (int i = 0; i < _data.actionData.Length; i++)
		{
			if (_data.item.Actions[i] != null)
			{
				_run(_data.item.Actions[i], _data.actionData[i]);
			}
		}
	}

	public void SetHoldingItemIdx(int _idx)
	{
		holdingItemIdx = _idx;
		updateHoldingData(false);
	}

	// Items are switched at once here, so both ways of switching do the same.
	public void SetHoldingItemIdxNoHolsterTime(int _idx)
	{
		SetHoldingItemIdx(_idx);
	}

	public int GetFocusedItemIdx()
	{
		return focusedItemIdx;
	}

	public void SetFocusedItemIdx(int _idx)
	{
		focusedItemIdx = _idx;
	}

	public void ForceHoldingItemUpdate()
	{
		updateHoldingData(true);
	}

	public void SetBareHandItem(ItemValue _itemValue)
	{
		bareHandStack = new ItemStack(_itemValue, 1);
		updateHoldingData(false);
	}

	public ItemValue GetBareHandItemValue()
	{
		return bareHandStack.itemValue;
	}

	public ItemClass GetBareHandItem()
	{
		return ItemClass.GetForId(bareHandStack.itemValue.type);
	}

	/// <summary>
	/// Aims the held item at the first block or entity on the holder's look ray within reach, then
	/// ticks its actions (reloading, firing pauses...).
	/// </summary>
	public void OnUpdate()
	{
		ItemInventoryData data = holdingItemData;
		data.hitInfo = Voxel.Raycast(entity.world, entity.GetLookRay(), Constants.cDigAndBuildDistance, false, false) ? Voxel.voxelRayHitInfo.Clone() : new WorldRayHitInfo();
		runActions(data, (ItemAction _action, ItemActionData _data) => _action.OnHoldingUpdate(_data));
	}

	/// <summary>
	/// Triggers action _actionIdx of the held item; _bReleased passes on as the action's released flag.
	/// </summary>
	public void Execute(int _actionIdx, bool _bReleased)
	{
		ItemInventoryData data = holdingItemData;
		if (data.item != null && data.item.Actions[_actionIdx] != null)
		{
			data.item.Actions[_actionIdx].ExecuteAction(data.actionData[_actionIdx], _bReleased);
		}
	}

	public bool IsHoldingGun()
	{
		return GetHoldingGun() != null;
	}

	public ItemActionRanged GetHoldingGun()
	{
		ItemClass item = holdingItem;
		return (item != null) ? (item.Actions[0] as ItemActionRanged) : null;
	}

	public bool IsHoldingItemActionRunning()
	{
		bool running = false;
		runActions(holdingItemData, (ItemAction _action, ItemActionData _data) => running |= _action.IsActionRunning(_data));
		return running;
	}

	// A held item that covers the view (a map, a book) would hide the HUD; none does here.
	public bool IsHUDDisabled()
	{
		return false;
	}

	#endregion

	#region Lights

	public bool IsFlashlightOn
	{
		get
		{
			return flashlightOn;
		}
	}

	public bool SetFlashlight(bool _on)
	{
		flashlightOn = _on;
		return flashlightOn;
	}

	public bool CycleActivatableItems()
	{
		flashlightOn = !flashlightOn;
		return true;
	}

	// The flares of a light are only drawn, so there is nothing to keep here.
	public void TurnOffLightFlares()
	{
	}

	#endregion

	#region Slots

	public int GetItemCount()
	{
		return slots.Length;
	}

	public int GetItemCount(ItemValue _itemValue, bool _bConsiderTexture = false, int _seed = -1, bool _bOnlyThisQuality = false)
	{
		return Bag.CountInSlots(slots, slots.Length, _itemValue, _bOnlyThisQuality);
	}

	public ItemStack GetItem(int _idx)
	{
		return slots[_idx];
	}

	public ItemClass GetItemInSlot(int _idx)
	{
		return slots[_idx].IsEmpty() ? null : ItemClass.GetForId(slots[_idx].itemValue.type);
	}

	public void SetItem(int _idx, ItemStack _stack)
	{
		slots[_idx] = (_stack != null) ? _stack : ItemStack.Empty.Clone();
		if (_idx == holdingItemIdx)
		{
			updateHoldingData(false);
		}
		CallOnToolbeltChangedInternal();
	}

	public void SetItem(int _idx, ItemValue _itemValue, int _count)
	{
		SetItem(_idx, new ItemStack(_itemValue, _count));
	}

	public ItemStack[] CloneItemStack()
	{
		return ItemStack.Clone(slots);
	}

	/// <summary>
	/// Adds to the toolbelt slots (not the spare slot); true when all of the stack found room.
	/// </summary>
	public bool AddItem(ItemStack _stack)
	{
		bool added = Bag.AddToSlots(slots, cToolbeltSlots, _stack);
		updateHoldingData(false);
		CallOnToolbeltChangedInternal();
		return added;
	}

	public bool CanTakeItem(ItemStack _stack)
	{
		return Bag.CanTakeInSlots(slots, cToolbeltSlots, _stack);
	}

	/// <summary>
	/// Takes items of that kind out, from the held slot first; returns how many it took.
	/// </summary>
	public int DecItem(ItemValue _itemValue, int _count)
	{
		int taken = Bag.DecFromSlots(new ItemStack[] { slots[holdingItemIdx] }, 1, _itemValue, _count);
		if (slots[holdingItemIdx].count == 0)
		{
			slots[holdingItemIdx] = ItemStack.Empty.Clone();
		}
		taken += Bag.DecFromSlots(slots, slots.Length, _itemValue, _count - taken);
		updateHoldingData(false);
		CallOnToolbeltChangedInternal();
		return taken;
	}

	#endregion

	#region Listeners

	public void AddChangeListener(IInventoryChangedListener _listener)
	{
		if (!listeners.Contains(_listener))
		{
			listeners.Add(_listener);
		}
	}

	public void RemoveChangeListener(IInventoryChangedListener _listener)
	{
		listeners.Remove(_listener);
	}

	public void CallOnToolbeltChangedInternal()
	{
		for (int i = 0; i < listeners.Count; i++)
		{
			listeners[i].OnInventoryChanged(this);
		}
		if (OnToolbeltItemsChangedInternal != null)
		{
			OnToolbeltItemsChangedInternal();
		}
	}

	#endregion
}
