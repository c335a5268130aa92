/*
 * Builds the load submenu, which lists every ammunition type the weapon in the selected stack
 * accepts. It merges the backpack grid with the first eight toolbelt slots and collects the held
 * ammo types that the weapon's attack action names. It then emits one load entry for each magazine
 * name of the weapon's ranged action. Types the player holds come first and are flagged true,
 * followed by the rest flagged false, and each group is sorted by item name.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIItemContextMenuLevelLoad : ContextMenuLevel
{
    protected override List<ContextMenuItemData> GetMenuItems()
    {
        EntityPlayerLocal player = GameManager.Instance.World.GetLocalPlayer();

        ItemClass itemClassOfStack = ItemClass.GetForId(contextMenuManager.GetItemStack().itemValue.type);
        // Stays empty when the item has no attack action, so no held item then counts as
        // compatible.
        string[] compatibleMagazineItemNames = new string[0];

        for (int i = 0; i < itemClassOfStack.Actions.Length; i++)
        {
            if (itemClassOfStack.Actions[i] is ItemActionAttack)
            {
                compatibleMagazineItemNames = ((ItemActionAttack)itemClassOfStack.Actions[i]).MagazineItemNames;
                break;
            }
        }

        ItemStack[] itemStacks = player.bag.invGrid.GetItemStack();
        // Eight toolbelt slots are read so that held items are searched alongside the backpack.
        ItemStack[] inventoryItemStacks = new ItemStack[8];
        for (int i = 0; i < inventoryItemStacks.Length; i++)
        {
            inventoryItemStacks[i] = player.inventory.GetItem(i);
        }

        // Backpack stacks fill the front of the merged array and toolbelt stacks fill the end.
        ItemStack[] combinedItems = new ItemStack[(itemStacks.Length + inventoryItemStacks.Length)];

        System.Array.Copy(itemStacks, combinedItems, itemStacks.Length);
        System.Array.Copy(inventoryItemStacks, 0, combinedItems, itemStacks.Length, inventoryItemStacks.Length);

        string[] magazineItemNames = null;

        for (int i = 0; i < itemClassOfStack.Actions.Length; i++)
        {
            if (itemClassOfStack.Actions[i] is ItemActionRanged)
            {
                magazineItemNames = ((ItemActionRanged)itemClassOfStack.Actions[i]).MagazineItemNames;
                break;
            }
        }

        // Item type ids of held ammo, each kept once however many stacks hold it.
        List<int> extraAmmoItems = new List<int>();

        for (int i = 0; i < combinedItems.Length; i++)
        {
            if (combinedItems[i] != null && !combinedItems[i].IsEmpty())
            {
                ItemClass itemClassItemStack = ItemClass.GetForId(combinedItems[i].itemValue.type);

                for (int j = 0; j < itemClassItemStack.Groups.Length; j++)
                {
                    // Group names are matched by substring, and the break at the end of this block
                    // stops the scan after the first matching group.
                    if (itemClassItemStack.Groups[j].Contains("Ammo"))
                    {
                        bool isAmmo = true;
                        // Items that are themselves melee, ranged or launcher weapons are excluded
                        // even when grouped as ammo.
                        for (int k = 0; k < itemClassItemStack.Actions.Length; k++)
                        {
                            if (itemClassItemStack.Actions[k] is ItemActionMelee || itemClassItemStack.Actions[k] is ItemActionRanged || itemClassItemStack.Actions[k] is ItemActionLauncher)
                            {
                                isAmmo = false;
                                break;
                            }
                        }
                        if (isAmmo)
                        {
                            if (!extraAmmoItems.Contains(combinedItems[i].itemValue.type))
                            {
                                for (int k = 0; k < compatibleMagazineItemNames.Length; k++)
                                {
                                    // This is a substring test: any compatible magazine name that
                                    // contains the held item's class name counts as a match.
                                    if (compatibleMagazineItemNames[k].Contains(ItemClass.GetForId(combinedItems[i].itemValue.type).Name))
                                    {
                                        extraAmmoItems.Add(combinedItems[i].itemValue.type);
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        List<ContextMenuItemData> loadedLoadItems = new List<ContextMenuItemData>();
        List<ContextMenuItemData> notLoadedLoadItems = new List<ContextMenuItemData>();

        // Each magazine name yields exactly one entry: either the matching held type id or the
        // class id looked up by name.
        for (int i = 0; i < magazineItemNames.Length; i++)
        {
            bool alreadyHasMagazineInInventory = false;

            for (int j = 0; j < extraAmmoItems.Count; j++)
            {
                if (magazineItemNames[i].Equals(ItemClass.GetForId(extraAmmoItems[j]).Name))
                {
                    loadedLoadItems.Add(new ContextMenuItemData(typeof(NGUIContextMenuItemLoad), new ContextMenuItemMetaData(extraAmmoItems[j], true)));
                    alreadyHasMagazineInInventory = true;
                    break;
                }
            }

            if (alreadyHasMagazineInInventory == false)
            {
                notLoadedLoadItems.Add(new ContextMenuItemData(typeof(NGUIContextMenuItemLoad), new ContextMenuItemMetaData(ItemClass.GetItemClass(magazineItemNames[i]).Id, false)));
            }
        }

        loadedLoadItems.Sort(new ItemIdNameComparer());
        notLoadedLoadItems.Sort(new ItemIdNameComparer());

        List<ContextMenuItemData> menuItems = new List<ContextMenuItemData>();
        menuItems.AddRange(loadedLoadItems);
        menuItems.AddRange(notLoadedLoadItems);

        return menuItems;
    }

    class ItemIdNameComparer : IComparer<ContextMenuItemData>
    {
        public int Compare(ContextMenuItemData a, ContextMenuItemData b)
        {
            // metaData1 holds an int item type id for both entries, and ordering uses
            // string.CompareTo on the class names.
            return ItemClass.GetForId((int)a.metaData.metaData1).Name.CompareTo(ItemClass.GetForId((int)b.metaData.metaData1).Name);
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
