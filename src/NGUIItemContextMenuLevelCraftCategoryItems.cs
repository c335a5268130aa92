/*
 * Shows the recipes of the category named by CraftData.selectedCategory and works out from
 * CraftData.inventoryItems whether each one can be crafted. GetHeaderText and GetMenuItems both
 * map the selected key to the label or list that the categories menu set up; one extra key maps to
 * the whole craftableRecipes list. This level fills in each recipe's canCraft and maxCraftCount.
 * Picking an entry stores that RecipeInfo in CraftData.selectedRecipe for
 * NGUIItemContextMenuLevelCraftItem to read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NGUIItemContextMenuLevelCraftCategoryItems : ContextMenuLevel
{
	/// <summary>
	/// Each branch uses the same localization key that the categories menu gave that category's
	/// entry. If no key matches, the raw selectedCategory string is returned as the header.
	/// </summary>
	protected override string GetHeaderText()
	{
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(229062)))
		{
			return Localization.Get(A.IT.CC(291598), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(228803)))
		{
			return Localization.Get(A.IT.CC(291641), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(228869)))
		{
			return Localization.Get(A.IT.CC(291733), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(228935)))
		{
			return Localization.Get(A.IT.CC(291823), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(229075)))
		{
			return Localization.Get(A.IT.CC(291913), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(229020)))
		{
			return Localization.Get(A.IT.CC(291997), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(229045)))
		{
			return Localization.Get(A.IT.CC(292091), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(229137)))
		{
			return Localization.Get(A.IT.CC(292173), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(291513)))
		{
			return Localization.Get(A.IT.CC(292259), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(291540)))
		{
			return Localization.Get(A.IT.CC(292351), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(291571)))
		{
			return Localization.Get(A.IT.CC(292451), string.Empty);
		}
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(292613)))
		{
			return Localization.Get(A.IT.CC(292508), string.Empty);
		}
		return ContextMenuLevel.CraftData.selectedCategory;
	}

	protected override List<ContextMenuLevel.ContextMenuItemData> GetMenuItems()
	{
		List<ContextMenuLevel.ContextMenuItemData> result = new List<ContextMenuLevel.ContextMenuItemData>();
		List<ContextMenuLevel.CraftData.RecipeInfo> categoryRecipes = null;
		if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(229062)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.basicsRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(228803)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.buildingRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(228869)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.resourcesRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(228935)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.ammoWeaponsRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(229075)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.toolsTrapsRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(229020)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.foodCookingRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(229045)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.medicineRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(229137)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.clothingRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(291513)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.forgingMoldsRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(291540)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.furnitureDecorRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(291571)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.miscellaneousRecipes;
		}
		else if (ContextMenuLevel.CraftData.selectedCategory.Equals(A.IT.CC(292613)))
		{
			categoryRecipes = ContextMenuLevel.CraftData.craftableRecipes;
		}
		int craftableCount = 0;
		for (int i = 0; i < categoryRecipes.Count; i++)
		{
			ContextMenuLevel.CraftData.RecipeInfo recipeInfo = categoryRecipes[i];
			// canCraft starts true and is cleared by the first ingredient whose held count cannot
			// cover it even once. Otherwise maxCraftCount ends as the smallest number of times any
			// single ingredient can be supplied.
			if (recipeInfo.recipe != null)
			{
				recipeInfo.canCraft = true;
				for (int j = 0; j < recipeInfo.recipeIngredients.Length; j++)
				{
					// Ingredients with a count of zero or less are skipped, so they never limit
					// crafting.
					int count = recipeInfo.recipeIngredients[j].count;
					if (count > 0)
					{
						int type = recipeInfo.recipeIngredients[j].itemValue.type;
						int heldCount = (!ContextMenuLevel.CraftData.inventoryItems.ContainsKey(type)) ? 0 : ContextMenuLevel.CraftData.inventoryItems[type];
						// craftTimes is how many times the held amount covers this ingredient,
						// rounded down. For example, 7 held against 3 needed gives 7/3 = 2.33,
						// truncated to 2.
						int craftTimes = (int)Math.Truncate((double)((float)heldCount / (float)count));
						if (craftTimes > 0)
						{
							// A maxCraftCount of -1 means no limit has been set yet, so the first
							// covered ingredient sets it: to 1 if that ingredient's item class has
							// quality, otherwise to craftTimes. Later ingredients can only lower
							// it, so a second ingredient with craftTimes 5 leaves 2, and one with
							// craftTimes 1 lowers it to 1.
							if (recipeInfo.maxCraftCount == -1)
							{
								if (ItemClass.GetForId(type).HasQuality)
								{
									recipeInfo.maxCraftCount = 1;
								}
								else
								{
									recipeInfo.maxCraftCount = craftTimes;
								}
							}
							else if (craftTimes < recipeInfo.maxCraftCount)
							{
								recipeInfo.maxCraftCount = craftTimes;
							}
						}
						else
						{
							// One ingredient that cannot be covered even once makes the recipe
							// uncraftable with a limit of 0, and the remaining ingredients are not
							// checked.
							recipeInfo.canCraft = false;
							recipeInfo.maxCraftCount = 0;
							break;
						}
					}
				}
			}
			if (recipeInfo.recipe == null)
			{
				continue;
			}
			// Each entry shows the recipe's output name and passes canCraft as its last
			// constructor argument. Choosing the entry publishes this recipeInfo as
			// selectedRecipe.
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemCraftCategoryItem), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftItem), this.GetItemName(recipeInfo.recipe.itemValueType, -1, false), string.Empty, delegate()
			{
				ContextMenuLevel.CraftData.selectedRecipe = recipeInfo;
			}, recipeInfo.canCraft)));
			if (recipeInfo.canCraft)
			{
				craftableCount++;
			}
		}
		// Craftable entries are moved to the front first, and then each group is sorted by name on
		// its own. For example, with 5 entries of which 2 are craftable, indices 0–1 and 2–4 are
		// name-sorted separately. The range sorts are needed because List.Sort is not stable, so
		// the first sort leaves each group in no fixed order.
		if (craftableCount > 0)
		{
			result.Sort(new NGUIItemContextMenuLevelCraftCategoryItems.CraftableRecipesComparer());
			result.Sort(0, craftableCount, new NGUIItemContextMenuLevelCraftCategoryItems.ItemNameComparer());
			result.Sort(craftableCount, result.Count - craftableCount, new NGUIItemContextMenuLevelCraftCategoryItems.ItemNameComparer());
		}
		else
		{
			result.Sort(new NGUIItemContextMenuLevelCraftCategoryItems.ItemNameComparer());
		}
		return result;
	}

	protected override bool IgnoreItemSizeMaxLimits()
	{
		return true;
	}

	private class ItemNameComparer : IComparer<ContextMenuLevel.ContextMenuItemData>
	{
		public int Compare(ContextMenuLevel.ContextMenuItemData a, ContextMenuLevel.ContextMenuItemData b)
		{
			return ((string)a.metaData.metaData2).CompareTo((string)b.metaData.metaData2);
		}
	}

	/// <summary>
	/// Compares only the metaData5 flags, putting true before false; two entries with the same flag
	/// compare equal.
	/// </summary>
	private class CraftableRecipesComparer : IComparer<ContextMenuLevel.ContextMenuItemData>
	{
		public int Compare(ContextMenuLevel.ContextMenuItemData a, ContextMenuLevel.ContextMenuItemData b)
		{
			if (((bool)a.metaData.metaData5 && (bool)b.metaData.metaData5) || (!(bool)a.metaData.metaData5 && !(bool)b.metaData.metaData5))
			{
				return 0;
			}
			if ((bool)a.metaData.metaData5)
			{
				return -1;
			}
			return 1;
		}
	}
}
