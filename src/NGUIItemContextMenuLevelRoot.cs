using System.Collections.Generic;
using UnityEngine;

public class NGUIItemContextMenuLevelRoot : ContextMenuLevel
{
    protected override string GetHeaderText()
    {
        return base.GetItemName(this.contextMenuManager.GetItemStack().itemValue.type, this.contextMenuManager.GetItemStack().itemValue.Quality, false);
    }

    protected override Vector3 GetMenuOpenPoint()
    {
        return base.RepositionMenuInsideScreen(new Vector3((this.openPoint.x - (((float)Screen.width) * 0.5f)) * UIContextMenuManager.GetPixelRatioFactor() + (((float)this.background.width) * 0.5f), (this.openPoint.y - (((float)Screen.height) * 0.5f)) * UIContextMenuManager.GetPixelRatioFactor(), 0f));
    }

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
        ItemClass forId = ItemClass.GetForId(itemValue.type);
        int count = itemStack.count;
        NGuiWdwCharacter component = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Character).GetComponent<NGuiWdwCharacter>();
        bool flag = NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Character);
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting);
        NGuiInvGridCrafting component2 = window.Find("WindowPaging/Grid").GetComponent<NGuiInvGridCrafting>();
        bool flag2 = NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Crafting);
        Transform parent = this.contextMenuManager.transform.parent.parent.Find("Context_Menu_T1_Root(Clone)");
        bool flag3 = (parent != null) && parent.gameObject.activeSelf;
        bool flag4 = flag3 && (this.contextMenuManager.GetItemContainer().grid == localPlayer.bag.invGrid);
        Recipe[] recipes = CraftingManager.GetRecipes();
        bool flag5 = false;
        bool flag6 = false;
        for (int i = 0; i < forId.Actions.Length; i++)
        {
            if ((forId.Actions[i] is ItemActionMelee) || ((forId.Actions[i] is ItemActionRanged) || (forId.Actions[i] is ItemActionLauncher)))
            {
                flag5 = true;
                if (!(forId.Actions[i] is ItemActionMelee))
                {
                    flag6 = true;
                }
                break;
            }
        }
        bool flag7 = false;
        if (!component2.IsCrafting())
        {
            if (grid.gameObject.name.Equals("QuickStackItems") || (grid is NGuiInvGridQuickAccess))
            {
                ContextMenuLevel.CraftData.craftableRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
                ItemValue[] itemValues = new ItemValue[] { itemValue };
                for (int k = 0; k < recipes.Length; k++)
                {
                    if (recipes[k].craftingArea.Equals(string.Empty) && ((!recipes[k].wildcardForgeCategory && !recipes[k].wildcardCampfireCategory) && recipes[k].ContainsIngredients(itemValues)))
                    {
                        bool flag8 = false;
                        string[] groups = ItemClass.GetForId(recipes[k].itemValueType).Groups;
                        foreach (string str2 in groups)
                        {
                            if (str2.Equals("basicMaterials"))
                            {
                                flag8 = true;
                            }
                        }
                        if (!flag8)
                        {
                            ContextMenuLevel.CraftData.craftableRecipes.Add(new ContextMenuLevel.CraftData.RecipeInfo(recipes[k]));
                        }
                    }
                }
                if (ContextMenuLevel.CraftData.craftableRecipes.Count > 0)
                {
                    list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategories), string.Empty, "Show crafting recipes.", null, null)));
                    flag7 = true;
                }
            }
            if (itemValue.MaxUseTimes > 0)
            {
                if ((itemValue.UseTimes > 0) && ((forId.RepairTools != null) && (forId.RepairTools.Length > 0)))
                {
                    if (forId.RepairTools[0].Value.Length > 0)
                    {
                        if ((((grid.gameObject.name.Equals("QuickStackItems") || ((grid is NGuiInvGridQuickAccess) || (grid is NGuiInvGridCrafting))) || grid is NGuiInvGridCrafted)))
                        {
                            list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemRepair), new ContextMenuItemMetaData(flag2, null, null, null, null)));
                            flag7 = true;
                        }
                    }
                }
            }
            NGuiInvGridCrafting component3 = window.Find("WindowPaging/Grid").GetComponent<NGuiInvGridCrafting>();
            ItemStack[] stackArray = new ItemStack[component3.col * component3.row];
            for (int j = 0; j < stackArray.Length; j++)
            {
                stackArray[j] = ItemStack.Empty.Clone();
            }
            stackArray[(int)(stackArray.Length * 0.5f)] = itemStack.Clone();
            int num9;
            Recipe craftableRecipe = CraftingManager.GetCraftableRecipe(new CraftingGrid(stackArray, component3.col, component3.row), out num9);
            if ((craftableRecipe != null) && (num9 > 0))
            {
                list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemScrap), new ContextMenuItemMetaData(craftableRecipe, flag2, null, null, null)));
                flag7 = true;
            }
        }
        if (flag7)
        {
            list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemSpacer), new ContextMenuItemMetaData()));
            flag7 = false;
        }
        if (flag5)
        {
            if (!this.contextMenuManager.GetItemStack().Equals(GameManager.Instance.World.GetLocalPlayer().inventory.GetItem(GameManager.Instance.World.GetLocalPlayer().inventory.GetFocusedItemIdx())))
            {
                list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemEquip), new ContextMenuItemMetaData()));
            }
        }
        if ((forId.EquipSlot != XMLData.Item.EnumEquipmentSlot.Count) && (forId.EquipSlot != XMLData.Item.EnumEquipmentSlot.Count))
        {
            bool flag9 = true;
            for (int m = 0; m < component.EquipmentSlots.Length; m++)
            {
                if (component.EquipmentSlots[m] == grid)
                {
                    flag9 = false;
                    break;
                }
            }
            if (flag9)
            {
                list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemWear), new ContextMenuItemMetaData()));
            }
        }
        for (int index = 0; index < forId.Actions.Length; index++)
        {
            NGUIContextMenuItemConsume.ConsumeType consumeType = NGUIContextMenuItemConsume.ConsumeType.None;

            ItemActionEat eat = forId.Actions[index] as ItemActionEat;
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

            ItemActionLearnRecipe learnRecipe = forId.Actions[index] as ItemActionLearnRecipe;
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
        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemTakeStore), new ContextMenuItemMetaData(flag4, null, null, null, null)));
        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemDrop), new ContextMenuItemMetaData()));
        if (itemStack.count > 1)
        {
            list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelSplitItem), "Split_Item", "Split up item.", null, null)));
        }
        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemSpacer), new ContextMenuItemMetaData()));
        if (flag6)
        {
            for (int n = 0; n < forId.Actions.Length; n++)
            {
                if (forId.Actions[n] is ItemActionAttack)
                {
                    string[] magazineItemNames = ((ItemActionAttack)forId.Actions[n]).MagazineItemNames;
                    if ((magazineItemNames != null) && (magazineItemNames.Length > 1))
                    {
                        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelLoad), "Load", "Load ammo.", null, null)));
                        flag7 = true;
                    }
                    break;
                }
            }
            if ((forId.Attachments != null) && (forId.Attachments.Length > 0))
            {
                if (forId.PartTypes != null)
                {
                    bool flag11 = false;
                    for (int num7 = 0; num7 < recipes.Length; num7++)
                    {
                        ItemClass itemClass = ItemClass.GetItemClass(recipes[num7].GetName());
                        if (itemClass == forId)
                        {
                            flag11 = true;
                            break;
                        }
                    }
                    if (flag11)
                    {
                        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelAttach), "Attach", "Attach/Modify.", null, null)));
                        flag7 = true;
                    }
                }
            }
        }
        if (flag7)
        {
            list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemSpacer), new ContextMenuItemMetaData()));
            flag7 = false;
        }
        list.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelExamineInfo), "Examine", "Examine item.", null, null)));
        return list;
    }
}
