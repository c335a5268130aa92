/*
 * What the crafting windows ask about a recipe: whether it is unlocked (no lock of the crafting
 * manager names it), whether a lock can still be lifted, whether the player marked it, and how
 * long it takes.
 */
using System.Collections.Generic;

public class XUiM_Recipes : XUiModel
{
	private static readonly HashSet<string> favorites = new HashSet<string>();

	public static bool GetRecipeIsFavorite(Recipe _recipe)
	{
		return favorites.Contains(_recipe.GetName());
	}

	public static bool GetRecipeIsUnlocked(string _recipeName)
	{
		return CraftingManager.GetLockedRecipes(_recipeName).Length == 0;
	}

	public static bool GetRecipeIsUnlocked(Recipe _recipe)
	{
		return GetRecipeIsUnlocked(_recipe.GetName());
	}

	/// <summary>
	/// A locked recipe can be unlocked (by a skill, a book or a quest).
	/// </summary>
	public static bool GetRecipeIsUnlockable(Recipe _recipe)
	{
		return !GetRecipeIsUnlocked(_recipe);
	}

	public static float GetRecipeCraftTime(Recipe _recipe)
	{
		return _recipe.craftingTime;
	}
}
