/*
 * The craft action of a recipe entry: it queues the recipe as many times as the window group's
 * craft count says and takes the ingredients from the player's inventory. It is enabled while the
 * recipe is unlocked and the ingredients are there.
 */
public class ItemActionEntryCraft : BaseItemActionEntry
{
	public ItemActionEntryCraft(XUiController _controller)
		: base(_controller, "lblContextActionCraft", "ui_game_symbol_hammer", "craft_click_craft", "ui_denied")
	{
	}

	private Recipe recipe
	{
		get
		{
			return ((XUiC_RecipeEntry)base.ItemController).Recipe;
		}
	}

	private int craftCount
	{
		get
		{
			XUiC_RecipeCraftCount count = base.ItemController.WindowGroup.Controller.GetChildByType<XUiC_RecipeCraftCount>();
			return (count == null) ? 1 : count.Count;
		}
	}

	public override void RefreshEnabled()
	{
		Enabled = recipe != null && XUiM_Recipes.GetRecipeIsUnlocked(recipe);
		for (int i = 0; Enabled && i < recipe.ingredients.Count; i++)
		{
			Enabled = XUi.Instance.PlayerInventory.GetItemCount(recipe.ingredients[i].itemValue) >= recipe.ingredients[i].count * craftCount;
		}
	}

	public override void OnActivated()
	{
		XUiC_CraftingWindowGroup queue = base.ItemController.WindowGroup.Controller.GetChildByType<XUiC_CraftingWindowGroup>();
		int count = craftCount;
		if (queue != null && queue.AddItemToQueue(recipe, count))
		{
			XUi.Instance.PlayerInventory.RemoveItems(recipe.ingredients.ToArray(), count);
		}
	}
}
