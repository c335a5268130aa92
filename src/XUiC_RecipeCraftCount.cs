/*
 * How many of the chosen recipe to craft: a counter from 1 up to what the player's ingredients
 * allow, which "countMax" jumps to.
 */
using UnityEngine;

public class XUiC_RecipeCraftCount : XUiC_Counter
{
	private Recipe recipe;

	public XUiC_RecipeCraftCount()
	{
		count = 1;
		MinCount = 1;
		MaxCount = 1;
	}

	public override void Init()
	{
		base.Init();
		XUiC_RecipeList recipeList = windowGroup.Controller.GetChildByType<XUiC_RecipeList>();
		if (recipeList != null)
		{
			recipeList.RecipeChanged += delegate(Recipe _recipe, XUiC_RecipeEntry _entry)
			{
				recipe = _recipe;
				CalculateMaxCount();
			};
		}
	}

	/// <summary>
	/// The most crafts the carried ingredients pay for, at least 1; the count is kept within it.
	/// </summary>
	public void CalculateMaxCount()
	{
		int maxCount = int.MaxValue;
		if (recipe != null)
		{
			for (int i = 0; i < recipe.ingredients.Count; i++)
			{
				ItemStack ingredient = recipe.ingredients[i];
				maxCount = Mathf.Min(maxCount, XUi.Instance.PlayerInventory.GetItemCount(ingredient.itemValue) / ingredient.count);
			}
		}
		MaxCount = Mathf.Max(1, (maxCount == int.MaxValue) ? 1 : maxCount);
		if (count > MaxCount)
		{
			Count = MaxCount;
		}
	}
}
