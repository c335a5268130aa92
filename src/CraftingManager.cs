/*
 * All recipes, and which of them are still locked until a skill or a book (RecipeLockTypes)
 * unlocks them. AlreadyCraftedList holds the names the player has made before.
 */
using System.Collections.Generic;

public static class CraftingManager
{
	public enum RecipeLockTypes
	{
		Skill,
		Item,
		Quest
	}

	public delegate void OnRecipeUnlocked(string _recipeName);

	public static event OnRecipeUnlocked RecipeUnlocked;

	public static HashSet<string> AlreadyCraftedList = new HashSet<string>();

	private static List<Recipe> recipes = new List<Recipe>();

	private static Dictionary<string, RecipeLockTypes> lockable = new Dictionary<string, RecipeLockTypes>();

	private static HashSet<string> unlocked = new HashSet<string>();

	public static void AddRecipe(Recipe _recipe)
	{
		CraftingManager.recipes.Add(_recipe);
	}

	public static void ClearAllRecipes()
	{
		CraftingManager.recipes.Clear();
	}

	/// <summary>
	/// Removes the recipes made without a workstation.
	/// </summary>
	public static void ClearAllGeneralRecipes()
	{
		CraftingManager.recipes.RemoveAll((Recipe _r) => string.IsNullOrEmpty(_r.craftingArea));
	}

	public static void ClearCraftAreaRecipes(string _craftingArea, ItemValue _tool)
	{
		CraftingManager.recipes.RemoveAll((Recipe _r) => _r.craftingArea == _craftingArea && _r.craftingToolType == _tool.type);
	}

	public static Recipe[] GetAllRecipes()
	{
		return CraftingManager.recipes.ToArray();
	}

	/// <summary>
	/// The recipes that are not locked.
	/// </summary>
	public static Recipe[] GetRecipes()
	{
		return CraftingManager.recipes.FindAll((Recipe _r) => !CraftingManager.isLocked(_r.GetName())).ToArray();
	}

	/// <summary>
	/// The unlocked recipes that make the named item.
	/// </summary>
	public static Recipe[] GetRecipes(string _name)
	{
		return CraftingManager.recipes.FindAll((Recipe _r) => _r.GetName() == _name && !CraftingManager.isLocked(_name)).ToArray();
	}

	public static Recipe GetRecipe(string _name)
	{
		return CraftingManager.recipes.Find((Recipe _r) => _r.GetName() == _name);
	}

	public static Recipe[] GetCraftingAreaRecipes(string _craftingArea)
	{
		return CraftingManager.recipes.FindAll((Recipe _r) => _r.craftingArea == _craftingArea).ToArray();
	}

	/// <summary>
	/// The first backpack recipe the grid holds the ingredients for; _count is how many it makes.
	/// </summary>
	public static Recipe GetCraftableRecipe(CraftingGrid _grid, out int _count)
	{
		foreach (Recipe recipe in CraftingManager.GetRecipes())
		{
			if (string.IsNullOrEmpty(recipe.craftingArea) && recipe.ingredients.Count > 0 && _grid.CanCraft(recipe))
			{
				_count = recipe.count;
				return recipe;
			}
		}
		_count = 0;
		return null;
	}

	/// <summary>
	/// The scrapable recipe that made the item, to break it down into its ingredients.
	/// </summary>
	public static Recipe GetFirstScrapableRecipe(ItemValue _itemValue)
	{
		return CraftingManager.recipes.Find((Recipe _r) => _r.scrapable && _r.itemValueType == _itemValue.type);
	}

	/// <summary>
	/// The recipe that assembled the item from its parts.
	/// </summary>
	public static Recipe GetFirstWeaponPartRecipe(ItemValue _itemValue)
	{
		ItemClass itemClass = ItemClass.GetForId(_itemValue.type);
		if (itemClass == null || !itemClass.HasParts)
		{
			return null;
		}
		return CraftingManager.recipes.Find((Recipe _r) => _r.itemValueType == _itemValue.type);
	}

	/// <summary>
	/// The scrapable recipe of another item of the same forge material that _count of the item
	/// weigh enough to give at least one of.
	/// </summary>
	public static Recipe GetScrapableRecipe(ItemValue _itemValue, int _count)
	{
		ItemClass itemClass = ItemClass.GetForId(_itemValue.type);
		if (itemClass == null || itemClass.MadeOfMaterial == null || itemClass.MadeOfMaterial.ForgeCategory == null)
		{
			return null;
		}
		int weight = itemClass.GetWeight() * _count;
		return CraftingManager.recipes.Find(delegate (Recipe _r)
		{
			ItemClass result = ItemClass.GetForId(_r.itemValueType);
			return _r.scrapable && _r.itemValueType != _itemValue.type && result != null && result.MadeOfMaterial != null && result.MadeOfMaterial.ForgeCategory == itemClass.MadeOfMaterial.ForgeCategory && result.GetWeight() > 0 && result.GetWeight() <= weight;
		});
	}

	/// <summary>
	/// Marks a recipe as learned only through a skill or an item.
	/// </summary>
	public static void LockRecipe(string _name, RecipeLockTypes _type)
	{
		CraftingManager.lockable[_name] = _type;
	}

	public static void UnlockRecipe(string _name)
	{
		if (CraftingManager.lockable.ContainsKey(_name) && CraftingManager.unlocked.Add(_name) && CraftingManager.RecipeUnlocked != null)
		{
			CraftingManager.RecipeUnlocked(_name);
		}
	}

	private static bool isLocked(string _name)
	{
		return CraftingManager.lockable.ContainsKey(_name) && !CraftingManager.unlocked.Contains(_name);
	}

	/// <summary>
	/// The recipes of that name while they are locked (none once learned).
	/// </summary>
	public static Recipe[] GetLockedRecipes(string _name)
	{
		if (!CraftingManager.isLocked(_name))
		{
			return new Recipe[0];
		}
		return CraftingManager.recipes.FindAll((Recipe _r) => _r.GetName() == _name).ToArray();
	}

	public static bool GetLockedRecipeIsType(string _name, RecipeLockTypes _type)
	{
		RecipeLockTypes type;
		return CraftingManager.lockable.TryGetValue(_name, out type) && type == _type;
	}

	public static int GetLockedRecipeCount()
	{
		return CraftingManager.lockable.Count;
	}

	public static int GetUnlockedRecipeCount()
	{
		return CraftingManager.unlocked.Count;
	}
}
