/*
 * What a crafting grid keeps while its window is closed: the input and output items and the state
 * of the recipe being crafted.
 */
public class CraftingData
{
	public ItemStack[] items;

	public ItemStack[] outputItems;

	public Recipe currentRecipeToCraft;

	public Recipe lastRecipeToCraft;

	public float currentRecipeTimer;

	public int totalLeftToCraft;

	public ulong lastWorldTick;

	public ulong savedWorldTick;

	public bool isCrafting;

	public ItemValue repairedItem;

	public NGuiInvGridCrafting.BreakdownType breakDownType;

	public bool isItemPlacedByUser;
}
