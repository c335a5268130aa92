/*
 * Last crafting menu level, built for the recipe stored in CraftData.selectedRecipe. It lists each
 * needed ingredient with its held and needed counts, followed by a spacer, a count input and a
 * craft entry. The count input runs from 1 up to the recipe's maxCraftCount, as computed by the
 * category items menu, and it is disabled when canCraft is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIItemContextMenuLevelCraftItem : NGUIItemContextMenuLevelCountInput
{
	public override bool IsInputDisabled()
	{
		return !ContextMenuLevel.CraftData.selectedRecipe.canCraft;
	}

	public override int GetStartInputCount()
	{
		return 1;
	}

	public override int GetMinInputCount()
	{
		return 1;
	}

	public override int GetMaxInputCount()
	{
		return ContextMenuLevel.CraftData.selectedRecipe.maxCraftCount;
	}

	protected override string GetHeaderText()
	{
		return this.GetItemName(ContextMenuLevel.CraftData.selectedRecipe.recipe.itemValueType, -1, false);
	}

	protected override List<ContextMenuLevel.ContextMenuItemData> GetMenuItems()
	{
		List<ContextMenuLevel.ContextMenuItemData> result = new List<ContextMenuLevel.ContextMenuItemData>();
		// Held counts come from CraftData.inventoryItems, which the categories menu fills in; an
		// ingredient type missing from it shows as 0 held.
		ItemStack[] recipeIngredients = ContextMenuLevel.CraftData.selectedRecipe.recipeIngredients;
		for (int i = 0; i < recipeIngredients.Length; i++)
		{
			int count = recipeIngredients[i].count;
			if (count > 0)
			{
				int type = recipeIngredients[i].itemValue.type;
				int heldCount = (!ContextMenuLevel.CraftData.inventoryItems.ContainsKey(type)) ? 0 : ContextMenuLevel.CraftData.inventoryItems[type];
				// The second text is the held count, then a separator string, then the needed
				// count. For example, 7 held and 3 needed shows 7, the separator, then 3.
				result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemCraftIngredient), new ContextMenuItemMetaData(this.GetItemName(type, -1, false), heldCount.ToString() + A.IT.CC(4007) + count.ToString(), null, null, null)));
			}
		}
		result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemSpacer), default(ContextMenuItemMetaData)));
		// The count input is given the maximum craft count as its metadata.
		result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemCountInput), new ContextMenuItemMetaData(this.GetMaxInputCount(), null, null, null, null)));
		result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemCraft), default(ContextMenuItemMetaData)));
		return result;
	}

	protected void OnDestroy()
	{
		// When this level is destroyed while the crafting window is still open, the
		// craftable-items list found in that window gets null as its preview recipe.
		if (NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.Crafting))
		{
			NGuiListCraftableItems craftableItems = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting).Find(A.IT.CC(289864)).GetComponent<NGuiListCraftableItems>();
			craftableItems.PreviewRecipe(null);
		}
	}

	protected override bool IgnoreItemSizeMaxLimits()
	{
		return true;
	}

	protected override int GetMenuHeaderExtraWidth()
	{
		return 50;
	}

	protected override int GetMenuItemExtraWidth()
	{
		return 20;
	}
}
