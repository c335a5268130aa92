/*
 * Builds the top level of an item's context menu. The header is the item's name with its stack's
 * quality, width limits are lifted so nothing is truncated, and the level opens at a screen point.
 * GetMenuItems reads the stack, its container grid, the character and crafting windows and the
 * recipe list. It then adds entries in a fixed order: crafting, repair and scrap when not
 * crafting, then equip, wear, consume, take/store, drop, split, load and attach, and finally
 * examine, with spacers between groups. Finding craftable recipes also refills the shared
 * CraftData.craftableRecipes.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIItemContextMenuLevelRoot : ContextMenuLevel
{
    protected override string GetHeaderText()
    {
        // Always passes the stack's own quality and no colouring, so the -1 fallback in
        // GetItemName is not used here.
        return base.GetItemName(this.contextMenuManager.GetItemStack().itemValue.type, this.contextMenuManager.GetItemStack().itemValue.Quality, false);
    }

    protected override Vector3 GetMenuOpenPoint()
    {
        // openPoint is taken as a screen pixel position. Subtracting half the screen moves the
        // origin to the centre, the ratio factor scales to UI units, and half the width is added
        // because the level's origin is its top centre. Example: a 1920x1080 screen, point (1500,
        // 300), ratio 1 and width 200 give (640, -240); no flip offsets are passed.
        return base.RepositionMenuInsideScreen(new Vector3((this.openPoint.x - (((float)Screen.width) * 0.5f)) * UIContextMenuManager.GetPixelRatioFactor() + (((float)this.background.width) * 0.5f), (this.openPoint.y - (((float)Screen.height) * 0.5f)) * UIContextMenuManager.GetPixelRatioFactor(), 0f));
    }

    /// <summary>
    /// Root entries are never trimmed to the 240 maximum, though the 180 minimum width still
    /// applies.
    /// </summary>
    protected override bool IgnoreItemSizeMaxLimits()
    {
        return true;
    }

    protected override List<ContextMenuLevel.ContextMenuItemData> GetMenuItems()
    {
        List<ContextMenuLevel.ContextMenuItemData> list = new List<ContextMenuLevel.ContextMenuItemData>();
        EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
        NGuiInvGrid grid = this.contextMenuManager.GetItemContainer().grid;
        ItemStack itemStack = this.contextMenuManager.GetItemStack();
        ItemValue itemValue = itemStack.itemValue;
        ItemClass itemClass = ItemClass.GetForId(itemValue.type);
        int count = itemStack.count;
        NGuiWdwCharacter characterWindow = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).GetComponent<NGuiWdwCharacter>();
        bool isCharacterWindowOpen = NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Character);
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting);
        NGuiInvGridCrafting craftingGrid = window.Find("WindowPaging/Grid").GetComponent<NGuiInvGridCrafting>();
        bool isCraftingWindowOpen = NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Crafting);
        // flag3 is set when an object named Context_Menu_T1_Root(Clone) two levels above the
        // manager is active. flag4 also requires the stack to be in the player's bag grid, and
        // only flag4 is used, as the Take/Store metadata.
        Transform parent = this.contextMenuManager.transform.parent.parent.Find("Context_Menu_T1_Root(Clone)");
        bool flag3 = (parent != null) && parent.gameObject.activeSelf;
        bool flag4 = flag3 && (this.contextMenuManager.GetItemContainer().grid == localPlayer.bag.invGrid);
        Recipe[] recipes = CraftingManager.GetRecipes();
        bool isWeapon = false;
        bool isRangedWeapon = false;
        // Only the first melee, ranged or launcher action counts. Melee marks a weapon only, while
        // the other two also mark it ranged, so a melee action listed before a ranged one leaves
        // isRangedWeapon false.
        for (int i = 0; i < itemClass.Actions.Length; i++)
        {
            if ((itemClass.Actions[i] is ItemActionMelee) || ((itemClass.Actions[i] is ItemActionRanged) || (itemClass.Actions[i] is ItemActionLauncher)))
            {
                isWeapon = true;
                if (!(itemClass.Actions[i] is ItemActionMelee))
                {
                    isRangedWeapon = true;
                }
                break;
            }
        }
        bool addSpacer = false;
        // Crafting, repair and scrap entries are built only while the crafting grid is not
        // crafting; addSpacer records whether any of them was added.
        if (!craftingGrid.IsCrafting())
        {
            // Recipe suggestions come only from the quick stack or quick access grids, and each
            // build replaces the shared craftableRecipes list.
            if (grid.gameObject.name.Equals("QuickStackItems") || (grid is NGuiInvGridQuickAccess))
            {
                ContextMenuLevel.CraftData.craftableRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
                ItemValue[] itemValues = new ItemValue[] { itemValue };
                for (int k = 0; k < recipes.Length; k++)
                {
                    // A recipe qualifies when it needs no crafting area, is not a forge or
                    // campfire wildcard, takes this item as an ingredient, and its output is not
                    // in the basicMaterials group.
                    if (recipes[k].craftingArea.Equals(string.Empty) && ((!recipes[k].wildcardForgeCategory && !recipes[k].wildcardCampfireCategory) && recipes[k].ContainsIngredients(itemValues)))
                    {
                        bool isBasicMaterial = false;
                        string[] groups = ItemClass.GetForId(recipes[k].itemValueType).Groups;
                        foreach (string group in groups)
                        {
                            if (group.Equals("basicMaterials"))
                            {
                                isBasicMaterial = true;
                            }
                        }
                        if (!isBasicMaterial)
                        {
                            ContextMenuLevel.CraftData.craftableRecipes.Add(new ContextMenuLevel.CraftData.RecipeInfo(recipes[k]));
                        }
                    }
                }
                if (ContextMenuLevel.CraftData.craftableRecipes.Count > 0)
                {
                    list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategories), string.Empty, "Show crafting recipes.", null, null)));
                    addSpacer = true;
                }
            }
            // Repair needs an item with a use limit and some use already, a first repair tool with
            // a non-empty value, and a stack in one of the listed grid kinds.
            if (itemValue.MaxUseTimes > 0)
            {
                if ((itemValue.UseTimes > 0) && ((itemClass.RepairTools != null) && (itemClass.RepairTools.Length > 0)))
                {
                    if (itemClass.RepairTools[0].Value.Length > 0)
                    {
                        if ((((grid.gameObject.name.Equals("QuickStackItems") || ((grid is NGuiInvGridQuickAccess) || (grid is NGuiInvGridCrafting))) || grid is NGuiInvGridCrafted)))
                        {
                            list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemRepair), new ContextMenuItemMetaData(isCraftingWindowOpen, null, null, null, null)));
                            addSpacer = true;
                        }
                    }
                }
            }
            // Scrap is tested by filling a grid the size of the crafting grid with empty stacks,
            // placing a clone of this stack in the middle cell and asking CraftingManager for the
            // recipe it makes. A 3 by 3 grid has 9 cells, and 9 * 0.5 = 4.5 truncates to index 4,
            // the centre.
            NGuiInvGridCrafting craftingGridForScrap = window.Find("WindowPaging/Grid").GetComponent<NGuiInvGridCrafting>();
            ItemStack[] stackArray = new ItemStack[craftingGridForScrap.col * craftingGridForScrap.row];
            for (int j = 0; j < stackArray.Length; j++)
            {
                stackArray[j] = ItemStack.Empty.Clone();
            }
            stackArray[(int)(stackArray.Length * 0.5f)] = itemStack.Clone();
            int scrapCount;
            Recipe craftableRecipe = CraftingManager.GetCraftableRecipe(new CraftingGrid(stackArray, craftingGridForScrap.col, craftingGridForScrap.row), out scrapCount);
            // The scrap entry appears only when a recipe matches and the out count is positive.
            if ((craftableRecipe != null) && (scrapCount > 0))
            {
                list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemScrap), new ContextMenuItemMetaData(craftableRecipe, isCraftingWindowOpen, null, null, null)));
                addSpacer = true;
            }
        }
        if (addSpacer)
        {
            list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemSpacer), new ContextMenuItemMetaData()));
            addSpacer = false;
        }
        if (isWeapon)
        {
            // Equip is offered for weapons unless the stack equals the item in the local player's
            // focused inventory slot.
            if (!this.contextMenuManager.GetItemStack().Equals(GameManager.Instance.World.GetLocalPlayer().inventory.GetItem(GameManager.Instance.World.GetLocalPlayer().inventory.GetFocusedItemIdx())))
            {
                list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemEquip), new ContextMenuItemMetaData()));
            }
        }
        // Wear is offered for items whose equip slot is not Count, unless the stack's grid is one
        // of the character window's equipment slots.
        if ((itemClass.EquipSlot != XMLData.Item.EnumEquipmentSlot.Count) && (itemClass.EquipSlot != XMLData.Item.EnumEquipmentSlot.Count))
        {
            bool isNotInEquipmentSlot = true;
            for (int m = 0; m < characterWindow.EquipmentSlots.Length; m++)
            {
                if (characterWindow.EquipmentSlots[m] == grid)
                {
                    isNotInEquipmentSlot = false;
                    break;
                }
            }
            if (isNotInEquipmentSlot)
            {
                list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemWear), new ContextMenuItemMetaData()));
            }
        }
        // The first eat or learn-recipe action decides the single consume entry, whose metadata
        // carries that action's index. Food gain gives Eat, otherwise water gain gives Drink,
        // otherwise Heal, and learn-recipe gives Read.
        for (int index = 0; index < itemClass.Actions.Length; index++)
        {
            NGUIContextMenuItemConsume.ConsumeType consumeType = NGUIContextMenuItemConsume.ConsumeType.None;

            ItemActionEat eat = itemClass.Actions[index] as ItemActionEat;
            if (eat != null)
            {
                if (eat.GainFood > 0)
                {
                    consumeType = NGUIContextMenuItemConsume.ConsumeType.Eat;
                }
                else if (eat.GainWater > 0)
                {
                    consumeType = NGUIContextMenuItemConsume.ConsumeType.Drink;
                }
                else
                {
                    consumeType = NGUIContextMenuItemConsume.ConsumeType.Heal;
                }
            }

            ItemActionLearnRecipe learnRecipe = itemClass.Actions[index] as ItemActionLearnRecipe;
            if (learnRecipe != null)
            {
                consumeType = NGUIContextMenuItemConsume.ConsumeType.Read;
            }

            if (consumeType != NGUIContextMenuItemConsume.ConsumeType.None)
            {
                list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemConsume), new ContextMenuItemMetaData(index, consumeType, null, null, null)));
                break;
            }
        }
        // Take/Store and Drop are always listed, Split only for stacks of two or more, followed by
        // an unconditional spacer.
        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemTakeStore), new ContextMenuItemMetaData(flag4, null, null, null, null)));
        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemDrop), new ContextMenuItemMetaData()));
        if (itemStack.count > 1)
        {
            list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelSplitItem), "Split_Item", "Split up item.", null, null)));
        }
        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemSpacer), new ContextMenuItemMetaData()));
        if (isRangedWeapon)
        {
            // Only the first attack action is checked, and Load needs more than one magazine item
            // name.
            for (int n = 0; n < itemClass.Actions.Length; n++)
            {
                if (itemClass.Actions[n] is ItemActionAttack)
                {
                    string[] magazineItemNames = ((ItemActionAttack)itemClass.Actions[n]).MagazineItemNames;
                    if ((magazineItemNames != null) && (magazineItemNames.Length > 1))
                    {
                        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelLoad), "Load", "Load ammo.", null, null)));
                        addSpacer = true;
                    }
                    break;
                }
            }
            // Attach needs attachments, part types and at least one recipe whose name resolves to
            // this same item class.
            if ((itemClass.Attachments != null) && (itemClass.Attachments.Length > 0))
            {
                if (itemClass.PartTypes != null)
                {
                    bool hasRecipe = false;
                    for (int recipeIndex = 0; recipeIndex < recipes.Length; recipeIndex++)
                    {
                        ItemClass recipeItemClass = ItemClass.GetItemClass(recipes[recipeIndex].GetName());
                        if (recipeItemClass == itemClass)
                        {
                            hasRecipe = true;
                            break;
                        }
                    }
                    if (hasRecipe)
                    {
                        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelAttach), "Attach", "Attach/Modify.", null, null)));
                        addSpacer = true;
                    }
                }
            }
        }
        if (addSpacer)
        {
            list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemSpacer), new ContextMenuItemMetaData()));
            addSpacer = false;
        }
        // Examine is always the last entry, so the returned list is never empty.
        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelExamineInfo), "Examine", "Examine item.", null, null)));
        return list;
    }
}
