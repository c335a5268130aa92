/*
 * Connects the player's Equipment to the UI by grouping raw slot indices, each built from a body
 * part and a clothing layer, into named equipment slots. An item's EquipSlot property is read as a
 * slot name, which is mapped to an EquipmentSlots value and from there to that slot's list of
 * indices. SetItemInEquipmentSlot clears whatever the slot currently shows, writes the new item at
 * the index its class gives, and then raises the static events so views refresh.
 * UnequipOtherEquipmentLayers moves the remaining layers of a slot into the backpack, or onto the
 * ground when the backpack has no room.
 */
using System.Collections.Generic;
using UnityEngine;

public class XUiM_PlayerEquipment : XUiModel
{
	private Equipment equipment;

	public static bool IsOpen;

    /// <summary>
    /// Indices are listed in lookup priority, because GetItemInEquipmentSlot returns the first
    /// non-empty one; for Headgear, layer 1 is checked before layers 0, 2 and 3. Jacket, ChestArmor
    /// and LegArmor each own one layer of their body part, while Shirt and Legs take that part's
    /// remaining layers.
    /// </summary>
    private static Dictionary<EquipmentSlots, int[]> EquipmentIndicesBySlotLookup = new Dictionary<EquipmentSlots, int[]>
    {
        { EquipmentSlots.Headgear, new int[] { Equipment.GetSlotIndex(0, 1), Equipment.GetSlotIndex(0, 0), Equipment.GetSlotIndex(0, 2), Equipment.GetSlotIndex(0, 3) } },
        { EquipmentSlots.Eyewear, new int[] { Equipment.GetSlotIndex(1, 1), Equipment.GetSlotIndex(1, 0), Equipment.GetSlotIndex(1, 2), Equipment.GetSlotIndex(1, 3) } },
        { EquipmentSlots.Face, new int[] { Equipment.GetSlotIndex(2, 1), Equipment.GetSlotIndex(2, 0), Equipment.GetSlotIndex(2, 2), Equipment.GetSlotIndex(2, 3) } },
        { EquipmentSlots.Jacket, new int[] { Equipment.GetSlotIndex(3, 3) } },
        { EquipmentSlots.ChestArmor, new int[] { Equipment.GetSlotIndex(3, 2) } },
        { EquipmentSlots.Shirt, new int[] { Equipment.GetSlotIndex(3, 1), Equipment.GetSlotIndex(3, 0) } },
        { EquipmentSlots.Hands, new int[] { Equipment.GetSlotIndex(4, 1), Equipment.GetSlotIndex(4, 0), Equipment.GetSlotIndex(4, 2), Equipment.GetSlotIndex(4, 3) } },
        { EquipmentSlots.LegArmor, new int[] { Equipment.GetSlotIndex(5, 3) } },
        { EquipmentSlots.Legs, new int[] { Equipment.GetSlotIndex(5, 2), Equipment.GetSlotIndex(5, 1), Equipment.GetSlotIndex(5, 0) } },
        { EquipmentSlots.Feet, new int[] { Equipment.GetSlotIndex(6, 1), Equipment.GetSlotIndex(6, 0), Equipment.GetSlotIndex(6, 2), Equipment.GetSlotIndex(6, 3) } }
    };

    /// <summary>
    /// Both events are static, so every instance raises them and every subscriber hears changes
    /// from any instance.
    /// </summary>
    public static event XUiEvent_RefreshEquipment HandleRefreshEquipment;

    public static event XUiEvent_EquipmentSlotSetOutsideSlots HandleItemStackSetOutsideSlots;

    public Equipment Equipment => equipment;

	public XUiM_PlayerEquipment()
	{
        // When no player is found, the equipment field stays null.
        var player = XUiM_Player.GetPlayer(-1);
		if (player == null)
		{
			return;
		}
		equipment = player.equipment;
	}

	/// <summary>
	/// Returns the stack the new item displaced, or an empty stack when the slot was free; an item
	/// whose name maps to no slot comes back unchanged and nothing is written.
	/// </summary>
	internal ItemStack SetItemInEquipmentSlot(ItemStack itemStack)
	{
		EquipmentSlots slotFromStack = GetSlotFromStack(itemStack);
		if (slotFromStack == EquipmentSlots.None)
		{
			return itemStack;
		}

		ItemStack itemStack2 = GetItemInEquipmentSlot(slotFromStack);
		if (!itemStack2.IsEmpty())
		{
			var itemClass = ItemClass.GetForId(itemStack2.itemValue.type);
			// The old item is cleared at the index its own class declares, which can differ from
			// the lookup entry it was found under.
			var slotIndex = Equipment.GetSlotIndex((int)itemClass.EquipSlot, (int)itemClass.UmaSlotData.EquipmentLayer);
			var slots = Equipment.SetSlotItem(slotIndex, ItemValue.None.Clone(), true);
        }

		// The item is stored before listeners, quests and the refresh run, so their handlers see
		// the new state.
		UpdateItemStack(slotFromStack, itemStack);
		OnItemStackSetOutsideSlots(slotFromStack, itemStack);
		QuestEventManager.Current.WoreItem(itemStack.itemValue);
		RefreshEquipment();

        return itemStack2;
	}

	internal bool IsItemInEquipmentSlot(ItemValue itemValue)
	{
		// Only the item type of the highest-priority filled layer is compared, so the same item
		// sitting in a lower layer reports false.
		EquipmentSlots equipSlotFromSlotName = GetEquipSlotFromSlotName(GetUISlot(itemValue.type));
		if (equipSlotFromSlotName == EquipmentSlots.None)
		{
			return false;
		}
		ItemStack itemInEquipmentSlot = GetItemInEquipmentSlot(equipSlotFromSlotName);
		return itemInEquipmentSlot.itemValue.type == itemValue.type;
	}

	public static void RefreshEquipment()
	{
		if (XUiM_PlayerEquipment.HandleRefreshEquipment != null)
		{
			XUiM_PlayerEquipment.HandleRefreshEquipment();
		}
	}

	private static void OnItemStackSetOutsideSlots(EquipmentSlots slot, ItemStack itemStack)
	{
		if (XUiM_PlayerEquipment.HandleItemStackSetOutsideSlots != null)
		{
			XUiM_PlayerEquipment.HandleItemStackSetOutsideSlots(slot, itemStack);
		}
	}

	public static int[] GetSlotIndicesByEquipmentSlot(EquipmentSlots slot)
	{
        return EquipmentIndicesBySlotLookup[slot];
	}

	/// <summary>
	/// Every layer of the slot except ignoreIndex is emptied, and the result is true when at least
	/// one item was removed.
	/// </summary>
	public bool UnequipOtherEquipmentLayers(EquipmentSlots slot, int ignoreIndex)
	{
		ItemValue itemValue = ItemValue.None.Clone();
		bool result = false;
        foreach (var idx in EquipmentIndicesBySlotLookup[slot])
        {
            if (ignoreIndex == idx)
            {
                continue;
            }

            var item = Equipment.GetSlotItem(idx);
            if (item.IsEmpty())
            {
                continue;
            }

            itemValue = item;
            if (!ReferenceEquals(itemValue, ItemValue.None))
            {
                // Each removed item is wrapped as a single-count stack; if the backpack rejects
                // it, it is dropped, so the item leaves the player only after it has a place to
                // go.
                ItemStack stack = ItemStack.Empty.Clone();
                stack.count = 1;
                stack.itemValue = itemValue;
                if (!XUi.Instance.PlayerInventory.AddItem(stack, true))
                {
                    XUi.Instance.PlayerInventory.DropItem(stack);
                }
            }

            Equipment.SetSlotItem(idx, ItemValue.None.Clone(), true);
            result = true;
        }

		return result;
	}

	internal ItemStack GetItemInEquipmentSlot(EquipmentSlots slot)
	{
		// When every index is empty, a fresh empty clone is returned, so callers test IsEmpty
		// rather than null.
		ItemStack itemStack = ItemStack.Empty.Clone();
        var indices = EquipmentIndicesBySlotLookup[slot];
        for (var idx = 0; idx < indices.Length; idx++)
        {
            ItemValue slotItem = Equipment.GetSlotItem(indices[idx]);
            if (!slotItem.IsEmpty())
            {
                itemStack.itemValue = slotItem;
                itemStack.count = 1;
                return itemStack;
            }
        }
		return itemStack;
	}

	internal void UpdateItemStack(EquipmentSlots slot, ItemStack itemStack)
	{
		var itemClass = ItemClass.GetForId(itemStack.itemValue.type);
		// The index comes from the item class's EquipSlot and equipment layer, and a clone is
		// stored so the equipment does not share the stack's value.
		var slotIndex = Equipment.GetSlotIndex((int)itemClass.EquipSlot, (int)itemClass.UmaSlotData.EquipmentLayer);
		var slots = Equipment.SetSlotItem(slotIndex, itemStack.itemValue.Clone(), true);
	}

	public static EquipmentSlots GetSlotFromStack(ItemStack stack)
	{
		return GetEquipSlotFromSlotName(GetUISlot(stack.itemValue.type));
	}

	public static EquipmentSlots GetEquipSlotFromSlotName(string slotName)
	{
		// The name is lower-cased before the switch; any unlisted name, including the empty string
		// GetUISlot returns for items that cannot be worn, yields None.
		switch (slotName.ToLower())
		{
			case "headgear":
				return EquipmentSlots.Headgear;
			case "eyewear":
				return EquipmentSlots.Eyewear;
			case "face":
				return EquipmentSlots.Face;
			case "shirt":
				return EquipmentSlots.Shirt;
			case "jacket":
				return EquipmentSlots.Jacket;
			case "chestarmor":
				return EquipmentSlots.ChestArmor;
			case "gloves":
				return EquipmentSlots.Hands;
			case "circuitry":
				return EquipmentSlots.Legs;
			case "footwear":
				return EquipmentSlots.Feet;
			case "pantsarmor":
				return EquipmentSlots.LegArmor;
		}

		return EquipmentSlots.None;
	}

    public static XMLData.Item.EnumEquipmentSlot GetEnumEquipSlotFromSlotName(string slotName)
	{
		// Shirt, jacket and chest armour names all map to Chest, and both leg names map to Legs;
		// Count is returned when nothing matches.
		switch (slotName.ToLower())
		{
			case "headgear":
				return XMLData.Item.EnumEquipmentSlot.Head;
			case "eyewear":
				return XMLData.Item.EnumEquipmentSlot.Eyes;
			case "face":
				return XMLData.Item.EnumEquipmentSlot.Face;
			case "shirt":
				return XMLData.Item.EnumEquipmentSlot.Chest;
			case "jacket":
				return XMLData.Item.EnumEquipmentSlot.Chest;
			case "chestarmor":
				return XMLData.Item.EnumEquipmentSlot.Chest;
			case "gloves":
				return XMLData.Item.EnumEquipmentSlot.Hands;
			case "circuitry":
				return XMLData.Item.EnumEquipmentSlot.Legs;
			case "footwear":
				return XMLData.Item.EnumEquipmentSlot.Feet;
			case "pantsarmor":
				return XMLData.Item.EnumEquipmentSlot.Legs;
		}

        return XMLData.Item.EnumEquipmentSlot.Count;
	}

	public static string GetUISlot(int _itemType)
	{
        var forId = ItemClass.GetForId(_itemType);

		// A missing item class and an item with no EquipSlot property both give the empty string.
		if (forId == null || !forId.Properties.Values.ContainsKey("EquipSlot"))
			return string.Empty;

		// STRING: markers are removed and the value is split on commas, and the first entry not
		// tagged INT: is the slot name, so "STRING:gloves,INT:4" yields "gloves".
		string[] split = forId.Properties.Values["EquipSlot"]
            .Replace("STRING:", string.Empty)
            .Split(',');

        foreach(string slot in split)
        {
            if(!slot.StartsWith("INT:"))
            {
                return slot;
            }
        }

		return string.Empty;
	}
}
