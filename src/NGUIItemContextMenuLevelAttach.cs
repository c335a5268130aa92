/*
 * Builds the attach submenu from the selected item's list of allowed attachments. It scans the
 * backpack plus eight toolbelt slots for stacks whose class name appears in that list. Those held
 * values are listed first and flagged true. For each allowed attachment not held, a new item value
 * is listed, flagged false. Both groups are sorted by class name.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIItemContextMenuLevelAttach : ContextMenuLevel
{
    protected override List<ContextMenuItemData> GetMenuItems()
    {
        EntityPlayerLocal player = GameManager.Instance.World.GetLocalPlayer();

        ItemValue itemValue = contextMenuManager.GetItemStack().itemValue;
        ItemClass itemClass = ItemClass.GetForId(itemValue.type);

        ItemStack[] itemStacks = player.bag.invGrid.GetItemStack();
        ItemStack[] inventoryItemStacks = new ItemStack[8];
        for (int i = 0; i < inventoryItemStacks.Length; i++)
        {
            inventoryItemStacks[i] = player.inventory.GetItem(i);
        }

        ItemStack[] combinedItems = new ItemStack[(itemStacks.Length + inventoryItemStacks.Length)];

        System.Array.Copy(itemStacks, combinedItems, itemStacks.Length);
        System.Array.Copy(inventoryItemStacks, 0, combinedItems, itemStacks.Length, inventoryItemStacks.Length);

        List<ItemValue> attachmentItems = new List<ItemValue>();

        for (int i = 0; i < combinedItems.Length; i++)
        {
            if (combinedItems[i] != null && !combinedItems[i].IsEmpty())
            {
                ItemClass itemClassItemStack = ItemClass.GetForId(combinedItems[i].itemValue.type);
                // A stack is added once for every occurrence of its name in the attachment list,
                // so a repeated name adds it again.
                for (int j = 0; j < itemClass.Attachments.Length; j++)
                {
                    if (itemClassItemStack.Name.Equals(itemClass.Attachments[j]))
                    {
                        attachmentItems.Add(combinedItems[i].itemValue);
                    }
                }
            }
        }

        List<ContextMenuItemData> foundAttachmentItems = new List<ContextMenuItemData>();
        List<ContextMenuItemData> notFoundAttachmentItems = new List<ContextMenuItemData>();

        for (int i = 0; i < itemClass.Attachments.Length; i++)
        {
            bool alreadyHasMagazineInInventory = false;

            int itemClassID = ItemClass.GetItemClass(itemClass.Attachments[i]).Id;
            // Every held stack of this type gets its own entry with its own item value, so two
            // held stacks of one type give two entries.
            for (int j = 0; j < attachmentItems.Count; j++)
            {
                if (attachmentItems[j].type == itemClassID)
                {
                    foundAttachmentItems.Add(new ContextMenuItemData(typeof(NGUIContextMenuItemAttach), new ContextMenuItemMetaData(attachmentItems[j], true)));
                    alreadyHasMagazineInInventory = true;
                }
            }

            if (alreadyHasMagazineInInventory == false)
            {
                // When no stack is held, the entry carries a new ItemValue built from the class id
                // alone.
                notFoundAttachmentItems.Add(new ContextMenuItemData(typeof(NGUIContextMenuItemAttach), new ContextMenuItemMetaData(new ItemValue(ItemClass.GetItemClass(itemClass.Attachments[i]).Id, false), false)));
            }
        }

        foundAttachmentItems.Sort(new ItemValueNameComparer());
        notFoundAttachmentItems.Sort(new ItemValueNameComparer());

        List<ContextMenuItemData> menuItems = new List<ContextMenuItemData>();
        menuItems.AddRange(foundAttachmentItems);
        menuItems.AddRange(notFoundAttachmentItems);

        return menuItems;
    }

    class ItemValueNameComparer : IComparer<ContextMenuItemData>
    {
        public int Compare(ContextMenuItemData a, ContextMenuItemData b)
        {
            // Here metaData1 holds an ItemValue, not an int id as in the load menu, so its type is
            // read before the name is looked up.
            return ItemClass.GetForId(((ItemValue)a.metaData.metaData1).type).Name.CompareTo(ItemClass.GetForId(((ItemValue)b.metaData.metaData1).type).Name);
        }
    }

    protected override bool UseHeader()
    {
        return false;
    }

    protected override bool IgnoreItemSizeMaxLimits()
    {
        return true;
    }

    protected override bool IgnoreItemSizeMinLimits()
    {
        return true;
    }

    protected override int GetMenuItemExtraWidth()
    {
        return 18;
    }
}
