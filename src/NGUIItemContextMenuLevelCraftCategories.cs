/*
 * Builds the top level of the crafting context menu: it sorts the craftable recipes into
 * per-category lists kept in the shared ContextMenuLevel.CraftData state and shows one navigator
 * entry for each category that has recipes. The category lists are built once from
 * CraftData.craftableRecipes and reused until basicsRecipes is null again. Each navigator's
 * callback writes a key into CraftData.selectedCategory, which
 * NGUIItemContextMenuLevelCraftCategoryItems reads to pick its header and recipe list.
 * PostInitialize adds up the held item counts of two inventory grids into
 * CraftData.inventoryItems, and the later menu levels read those totals to decide what can be
 * crafted.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NGUIItemContextMenuLevelCraftCategories : ContextMenuLevel
{
	protected override string GetHeaderText()
	{
		return Localization.Get(A.IT.CC(291460), string.Empty);
	}

	protected override List<ContextMenuLevel.ContextMenuItemData> GetMenuItems()
	{
		List<ContextMenuLevel.ContextMenuItemData> result = new List<ContextMenuLevel.ContextMenuItemData>();
		// basicsRecipes also serves as the built flag for all eleven category lists: once it is
		// non-null, every list is taken to exist. So the lists must be created, or set back to
		// null, together.
		if (ContextMenuLevel.CraftData.basicsRecipes == null)
		{
			ContextMenuLevel.CraftData.basicsRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			ContextMenuLevel.CraftData.buildingRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			ContextMenuLevel.CraftData.resourcesRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			ContextMenuLevel.CraftData.ammoWeaponsRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			ContextMenuLevel.CraftData.toolsTrapsRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			ContextMenuLevel.CraftData.foodCookingRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			ContextMenuLevel.CraftData.medicineRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			ContextMenuLevel.CraftData.clothingRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			ContextMenuLevel.CraftData.forgingMoldsRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			ContextMenuLevel.CraftData.furnitureDecorRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			ContextMenuLevel.CraftData.miscellaneousRecipes = new List<ContextMenuLevel.CraftData.RecipeInfo>();
			// Each craftable recipe goes into every category whose group name it carries. A recipe
			// with no matching group lands in no category list, but the final entry still reaches
			// it, because that entry lists craftableRecipes as a whole.
			for (int i = 0; i < ContextMenuLevel.CraftData.craftableRecipes.Count; i++)
			{
				// Block recipes take their group names from the Block.list entry found by the
				// recipe's name. Other items use the Groups of their ItemClass.
				var groupNames = (!ItemClass.GetForId(ContextMenuLevel.CraftData.craftableRecipes[i].recipe.itemValueType).IsBlock()) ? ItemClass.GetForId(ContextMenuLevel.CraftData.craftableRecipes[i].recipe.itemValueType).Groups : Block.list[Block.GetBlockValue(ContextMenuLevel.CraftData.craftableRecipes[i].recipe.GetName()).type].GroupNames;
				// The else-if chain picks at most one category per group name. Because the loop
				// runs over all names, a recipe with two matching groups lands in two lists, and a
				// group name repeated on one recipe adds it to the same list twice.
				for (int j = 0; j < groupNames.Length; j++)
				{
					if (groupNames[j].Equals(A.IT.CC(229062)))
					{
						ContextMenuLevel.CraftData.basicsRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
					else if (groupNames[j].Equals(A.IT.CC(228803)))
					{
						ContextMenuLevel.CraftData.buildingRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
					else if (groupNames[j].Equals(A.IT.CC(228869)))
					{
						ContextMenuLevel.CraftData.resourcesRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
					else if (groupNames[j].Equals(A.IT.CC(228935)))
					{
						ContextMenuLevel.CraftData.ammoWeaponsRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
					else if (groupNames[j].Equals(A.IT.CC(229075)))
					{
						ContextMenuLevel.CraftData.toolsTrapsRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
					else if (groupNames[j].Equals(A.IT.CC(229020)))
					{
						ContextMenuLevel.CraftData.foodCookingRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
					else if (groupNames[j].Equals(A.IT.CC(229045)))
					{
						ContextMenuLevel.CraftData.medicineRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
					else if (groupNames[j].Equals(A.IT.CC(229137)))
					{
						ContextMenuLevel.CraftData.clothingRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
					else if (groupNames[j].Equals(A.IT.CC(291513)))
					{
						ContextMenuLevel.CraftData.forgingMoldsRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
					else if (groupNames[j].Equals(A.IT.CC(291540)))
					{
						ContextMenuLevel.CraftData.furnitureDecorRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
					else if (groupNames[j].Equals(A.IT.CC(291571)))
					{
						ContextMenuLevel.CraftData.miscellaneousRecipes.Add(ContextMenuLevel.CraftData.craftableRecipes[i]);
					}
				}
			}
		}
		// sortStart keeps the first entry out of the name sort. It becomes 1 only when the
		// basicsRecipes entry is added, so that entry stays at the top while the rest are sorted.
		int sortStart = 0;
		// A category gets an entry only if its list is non-empty. Its callback stores the same
		// string the loop above matched, and the items menu compares against that string to choose
		// the list and header.
		if (ContextMenuLevel.CraftData.basicsRecipes.Count > 0)
		{
			sortStart = 1;
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(291598), A.IT.CC(231262), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(229062);
			}, null)));
		}
		if (ContextMenuLevel.CraftData.buildingRecipes.Count > 0)
		{
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(291641), A.IT.CC(291688), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(228803);
			}, null)));
		}
		if (ContextMenuLevel.CraftData.resourcesRecipes.Count > 0)
		{
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(291733), A.IT.CC(291782), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(228869);
			}, null)));
		}
		if (ContextMenuLevel.CraftData.ammoWeaponsRecipes.Count > 0)
		{
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(291823), A.IT.CC(291876), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(228935);
			}, null)));
		}
		if (ContextMenuLevel.CraftData.toolsTrapsRecipes.Count > 0)
		{
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(291913), A.IT.CC(291964), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(229075);
			}, null)));
		}
		if (ContextMenuLevel.CraftData.foodCookingRecipes.Count > 0)
		{
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(291997), A.IT.CC(292050), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(229020);
			}, null)));
		}
		if (ContextMenuLevel.CraftData.medicineRecipes.Count > 0)
		{
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(292091), A.IT.CC(292138), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(229045);
			}, null)));
		}
		if (ContextMenuLevel.CraftData.clothingRecipes.Count > 0)
		{
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(292173), A.IT.CC(292220), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(229137);
			}, null)));
		}
		if (ContextMenuLevel.CraftData.forgingMoldsRecipes.Count > 0)
		{
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(292259), A.IT.CC(292314), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(291513);
			}, null)));
		}
		if (ContextMenuLevel.CraftData.furnitureDecorRecipes.Count > 0)
		{
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(292351), A.IT.CC(292410), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(291540);
			}, null)));
		}
		if (ContextMenuLevel.CraftData.miscellaneousRecipes.Count > 0)
		{
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(292451), A.IT.CC(289752), delegate()
			{
				ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(291571);
			}, null)));
		}
		// For example, if only basics, building and clothing have recipes, result holds three
		// entries, sortStart is 1, and entries 1 and 2 are sorted by name before a spacer is
		// appended. If no category has recipes, neither the sort nor the spacer happens.
		if (result.Count > 0)
		{
			if (result.Count > 1)
			{
				// The sort covers the range from sortStart to the end. List.Sort is not stable, so
				// entries whose metaData2 values compare equal may swap places.
				result.Sort(sortStart, result.Count - sortStart, new NGUIItemContextMenuLevelCraftCategories.ItemNameComparer());
			}
			result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemSpacer), default(ContextMenuItemMetaData)));
		}
		// This navigator is added whatever the category counts are, and it always comes last,
		// after the spacer when there is one. Its key is the one the items menu maps to the whole
		// craftableRecipes list.
		result.Add(new ContextMenuLevel.ContextMenuItemData(typeof(NGUIContextMenuItemNavigator), new ContextMenuItemMetaData(typeof(NGUIItemContextMenuLevelCraftCategoryItems), A.IT.CC(292508), A.IT.CC(291421), delegate()
		{
			ContextMenuLevel.CraftData.selectedCategory = A.IT.CC(292613);
		}, null)));
		return result;
	}

	protected override void PostInitialize()
	{
		// inventoryItems is built only once. Later calls return at once, so the held counts keep
		// reflecting the grids as they were at the first initialization until the dictionary is
		// set back to null.
		if (ContextMenuLevel.CraftData.inventoryItems != null)
		{
			return;
		}
		ContextMenuLevel.CraftData.inventoryItems = new Dictionary<int, int>();
		// Both grids are found by child paths starting from the context menu manager's parent and
		// grandparent, so these lookups depend on that UI hierarchy staying the same.
		ItemStack[] itemStack = this.contextMenuManager.transform.parent.Find(A.IT.CC(290169)).GetComponent<NGuiInvGrid>().GetItemStack();
		ItemStack[] itemStack2 = this.contextMenuManager.transform.parent.parent.Find(A.IT.CC(292551)).Find(A.IT.CC(243412)).Find(A.IT.CC(292576)).GetComponent<NGuiInvGrid>().GetItemStack();
		// Counts are summed per item type across every slot of both grids. For example, 10 of one
		// type in a first-grid slot and 3 in a second-grid slot give 13 under that type.
		for (int i = 0; i < itemStack.Length; i++)
		{
			if (!ContextMenuLevel.CraftData.inventoryItems.ContainsKey(itemStack[i].itemValue.type))
			{
				ContextMenuLevel.CraftData.inventoryItems.Add(itemStack[i].itemValue.type, itemStack[i].count);
			}
			else
			{
				ContextMenuLevel.CraftData.inventoryItems[itemStack[i].itemValue.type] += itemStack[i].count;
			}
		}
		for (int j = 0; j < itemStack2.Length; j++)
		{
			if (!ContextMenuLevel.CraftData.inventoryItems.ContainsKey(itemStack2[j].itemValue.type))
			{
				ContextMenuLevel.CraftData.inventoryItems.Add(itemStack2[j].itemValue.type, itemStack2[j].count);
			}
			else
			{
				ContextMenuLevel.CraftData.inventoryItems[itemStack2[j].itemValue.type] += itemStack2[j].count;
			}
		}
	}

	protected override bool IgnoreItemSizeMaxLimits()
	{
		return true;
	}

	/// <summary>
	/// Orders category entries by their metaData2 strings using string.CompareTo, which is
	/// culture-sensitive.
	/// </summary>
	private class ItemNameComparer : IComparer<ContextMenuLevel.ContextMenuItemData>
	{
		public int Compare(ContextMenuLevel.ContextMenuItemData a, ContextMenuLevel.ContextMenuItemData b)
		{
			return ((string)a.metaData.metaData2).CompareTo((string)b.metaData.metaData2);
		}
	}
}
