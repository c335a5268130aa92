/*
 * Lists, one page at a time, the recipes made at this list's crafting areas (layout attribute
 * crafting_area, comma separated; empty is the player's own crafting) in the chosen category
 * (an item group), the ones the player has the ingredients for first. Pressing an entry selects
 * it and raises RecipeChanged.
 */
using System.Collections.Generic;
using UniLinq;

public class XUiC_RecipeList : XUiController
{
	/// <summary>
	/// The default holds one empty area, which matches only recipes with an empty crafting area;
	/// the "crafting_area" attribute replaces it, and each part of the split is compared exactly as
	/// written.
	/// </summary>
	public string[] craftingArea = new string[] { string.Empty };

	private XUiC_RecipeEntry[] entries;

	private List<Recipe> recipes = new List<Recipe>();

	private string category = string.Empty;

	private int page;

	private XUiC_Paging paging;

	/// <summary>
	/// The selected row, not its recipe: showPage keeps this row highlighted after a page change
	/// even though it then holds a different recipe.
	/// </summary>
	private XUiC_RecipeEntry selectedEntry;

	public event XUiEvent_RecipeChangedEventHandler RecipeChanged;

	public event XUiEvent_PageNumberChangedEventHandler PageNumberChanged;

	public override void Init()
	{
		base.Init();
		entries = GetChildrenByType<XUiC_RecipeEntry>();
		for (int i = 0; i < entries.Length; i++)
		{
			entries[i].RecipeList = this;
			entries[i].OnPress += onEntryPressed;
		}
		XUiC_CategoryList categoryList = windowGroup.Controller.GetChildByType<XUiC_CategoryList>();
		if (categoryList != null)
		{
			categoryList.CategoryChanged += delegate(string _categoryName, string _displayName, string _spriteName)
			{
				SetCategory(_categoryName);
			};
		}
		// The pager is looked up from the parent, so it sits beside this list; without one, the
		// list stays on page 0.
		paging = parent.GetChildByType<XUiC_Paging>();
		if (paging != null)
		{
			paging.OnPageChanged += delegate
			{
				setPage(paging.CurrentPageNumber);
			};
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		refreshRecipes();
	}

	public override bool ParseAttribute(string _name, string _value, XUiController _parent)
	{
		if (_name == "crafting_area")
		{
			craftingArea = _value.Split(',');
			return true;
		}
		return base.ParseAttribute(_name, _value, _parent);
	}

	public string GetCategory()
	{
		return category;
	}

	public void SetCategory(string _category)
	{
		category = _category;
		if (paging != null)
		{
			// Reset raises OnPageChanged, which calls setPage(0) and redraws the old list;
			// refreshRecipes then rebuilds and redraws it for the new category.
			paging.Reset();
		}
		page = 0;
		refreshRecipes();
	}

	private void setPage(int _page)
	{
		page = _page;
		showPage();
		if (PageNumberChanged != null)
		{
			PageNumberChanged(page);
		}
	}

	/// <summary>
	/// Rebuilds the list from the crafting manager's recipes.
	/// </summary>
	private void refreshRecipes()
	{
		// Filters by inList, then puts recipes with ingredients first (true sorts above false),
		// then sorts by localized name; the order stays fixed until the next refresh.
		recipes = CraftingManager.GetAllRecipes().Where(inList).OrderByDescending(hasIngredients).ThenBy(a => Localization.Get(a.GetName(), string.Empty)).ToList();
		if (paging != null)
		{
			// Zero-based last page: 25 recipes in 10 rows give 24 / 10 = 2, so pages 0 to 2; with
			// no recipes, -1 / 10 truncates to 0.
			paging.LastPageNumber = (entries.Length == 0) ? 0 : (recipes.Count - 1) / entries.Length;
		}
		showPage();
	}

	private void showPage()
	{
		for (int i = 0; i < entries.Length; i++)
		{
			// Page 2 with 10 rows puts row 3 at recipe 23; rows past the end show no recipe.
			int index = i + page * entries.Length;
			Recipe recipe = (index < recipes.Count) ? recipes[index] : null;
			entries[i].Selected = recipe != null && entries[i] == selectedEntry;
			entries[i].Recipe = recipe;
			entries[i].HasIngredients = recipe != null && hasIngredients(recipe);
		}
	}

	private bool inList(Recipe _recipe)
	{
		if (!craftingArea.Contains(_recipe.craftingArea))
		{
			return false;
		}
		ItemClass itemClass = ItemClass.GetForId(_recipe.itemValueType);
		// An empty category takes every recipe of the areas; otherwise the item class must exist
		// and be in that group.
		return category == string.Empty || (itemClass != null && itemClass.Groups.Contains(category));
	}

	/// <summary>
	/// The player carries every ingredient in the needed count.
	/// </summary>
	private static bool hasIngredients(Recipe _recipe)
	{
		for (int i = 0; i < _recipe.ingredients.Count; i++)
		{
			// A recipe without ingredients counts as craftable.
			if (XUi.Instance.PlayerInventory.GetItemCount(_recipe.ingredients[i].itemValue) < _recipe.ingredients[i].count)
			{
				return false;
			}
		}
		return true;
	}

	private void onEntryPressed(XUiController _sender, OnPressEventArgs _e)
	{
		XUiC_RecipeEntry entry = (XUiC_RecipeEntry)_sender;
		// Pressing an empty row keeps the current selection.
		if (entry.Recipe == null)
		{
			return;
		}
		if (selectedEntry != null)
		{
			selectedEntry.Selected = false;
		}
		selectedEntry = entry;
		entry.Selected = true;
		if (RecipeChanged != null)
		{
			RecipeChanged(entry.Recipe, entry);
		}
	}
}
