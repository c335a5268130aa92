/*
 * Holds the loot container currently open in the UI in one static field and acts on it. AddItem
 * stacks into the container or adds to it, TakeAll moves every stack into the player's inventory,
 * and SortStacks compacts, merges and orders its slots. AddItem and SortStacks do nothing while no
 * container is set.
 */
using UniLinq;
using UnityEngine.Scripting;

[Preserve]
public class XUiM_LootContainer : XUiModel
{
    public static TileEntityLootContainer LootContainer { get => lootContainer; set => lootContainer = value; }

    private static TileEntityLootContainer lootContainer;


    /// <summary>
    /// Returns true only when a positive count remains after TryStackItem and the container's
    /// AddItem then places it. If stacking brings the count to zero, the result is false.
    /// </summary>
    public static bool AddItem(ItemStack _itemStack)
    {
        if (LootContainer == null)
        {
            return false;
        }
        bool b = LootContainer.TryStackItem(0, _itemStack);
        if (_itemStack.count > 0)
        {
            if (LootContainer.AddItem(_itemStack))
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Each non-empty slot is cloned into the player's inventory. A stack that does not fit is
    /// dropped, and the slot is cleared either way. Returns false if any stack had to be dropped.
    /// </summary>
    public static bool TakeAll()
    {

        XUiM_PlayerInventory playerInventory = XUi.Instance.PlayerInventory;
        var items = LootContainer.items;
        bool result = true;
        for (int i = 0; i < items.Length; i++)
        {
            if (!items[i].IsEmpty())
            {
                ItemStack stack = items[i].Clone();
                if (!playerInventory.AddItem(stack, true))
                {
                    playerInventory.DropItem(stack);
                    result = false;
                }

                LootContainer.UpdateSlot(i, ItemStack.Empty.Clone());


            }
        }
        return result;
    }


    /// <summary>
    /// Walks the slots in order. An empty slot pulls forward the next non-empty stack, and then a
    /// stack without quality is topped up to its stack size from later slots of the same type. For
    /// example, stack size 10 with counts 7 and 6 gives 10 and 3.
    /// </summary>
    public static void SortStacks()
    {
        if (LootContainer == null)
        {
            return;
        }
        ItemStack[] items = LootContainer.items;
        for (int i = 0; i < items.Length - 1; i++)
        {
            if (items[i].IsEmpty())
            {
                for (int j = i + 1; j < items.Length; j++)
                {
                    if (!items[j].IsEmpty())
                    {
                        items[i] = items[j];
                        items[j] = ItemStack.Empty.Clone();
                        break;
                    }
                }
            }
            if (!items[i].IsEmpty())
            {
                ItemClass itemClass = ItemClass.GetForId(items[i].itemValue.type);
                int spaceLeft = itemClass.Stacknumber.Value - items[i].count;
                if (itemClass.HasQuality || spaceLeft == 0)
                {
                    continue;
                }
                for (int k = i + 1; k < items.Length; k++)
                {
                    if (items[i].itemValue.type == items[k].itemValue.type)
                    {
                        int moved = Utils.FastMin(items[k].count, spaceLeft);
                        items[i].count += moved;
                        items[k].count -= moved;
                        spaceLeft -= moved;
                        if (items[k].count == 0)
                        {
                            items[k] = ItemStack.Empty.Clone();
                        }
                    }
                    if (spaceLeft == 0)
                    {
                        break;
                    }
                }
            }
            LootContainer.UpdateSlot(i, items[i]);
        }

        // Final order is the item class's first group, then localized name, then quality. Types
        // without an item class sort with "ZZZ".
        var itemStacks = items.OrderBy(a => ItemClass.GetForId(a.itemValue.type) != null ? ItemClass.GetForId(a.itemValue.type).Groups[0] : "ZZZ").ThenBy(a => ItemClass.GetForId(a.itemValue.type) != null ? ItemClass.GetForId(a.itemValue.type).localizedName : "ZZZ").ThenBy(a => a.itemValue.Quality).ToArray();
        for (int i = 0; i < items.Length; i++)
        {
            LootContainer.UpdateSlot(i, itemStacks[i]);
        }

    }
}
