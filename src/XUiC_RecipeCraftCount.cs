/*
 * How many of the chosen recipe to craft: "countDown" and "countUp" step it between 1 and what the
 * player's ingredients allow, "countMax" jumps to that; the label binding is "count".
 */
using UnityEngine;

public class XUiC_RecipeCraftCount : XUiController
{
	private int count = 1;

	private int maxCount = 1;

	private Recipe recipe;

	public event XUiEvent_OnCountChanged OnCountChanged;

	public int Count
	{
		get
		{
			return count;
		}
		set
		{
			count = value;
			RefreshBindings(false);
			if (OnCountChanged != null)
			{
				OnCountChanged(this, new OnCountChangedEventArgs
				{
					Count = count
				});
			}
		}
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
		GetChildById("countDown").OnPress += delegate
		{
			if (count > 1)
			{
				Count = count - 1;
			}
		};
		GetChildById("countUp").OnPress += delegate
		{
			if (count < maxCount)
			{
				Count = count + 1;
			}
		};
		GetChildById("countMax").OnPress += delegate
		{
			Count = maxCount;
		};
	}

	/// <summary>
	/// The most crafts the carried ingredients pay for, at least 1; the count is kept within it.
	/// </summary>
	public void CalculateMaxCount()
	{
		maxCount = int.MaxValue;
		if (recipe != null)
		{
			for (int i = 0; i < recipe.ingredients.Count; i++)
			{
				ItemStack ingredient = recipe.ingredients[i];
				maxCount = Mathf.Min(maxCount, XUi.Instance.PlayerInventory.GetItemCount(ingredient.itemValue) / ingredient.count);
			}
		}
		maxCount = Mathf.Max(1, (maxCount == int.MaxValue) ? 1 : maxCount);
		if (count > maxCount)
		{
			Count = maxCount;
		}
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		if (_binding.FieldName == "count")
		{
			_value = count.ToString();
			return true;
		}
		return false;
	}
}
