/*
 * Breaks an item stack down into a component item by queuing a recipe in a crafting window.
 * OnActivated finds the scrap recipe for the stack and turns the stack's total weight into a whole
 * number of result items. It queues 75 percent of them and takes the consumed items out of the
 * slot. OnLockChanged is registered at the start of OnActivated and runs on the slot's next lock
 * change; it clears a slot whose count reached zero, unlocks it and removes itself.
 * OnScrapTimeElapsed subtracts removeCount items from the slot and gives resultCount result items,
 * dropping them at the player's position when the inventory is full.
 */
using UnityEngine;

/// <summary>
/// Scrap action entry.
/// </summary>
public class ItemActionEntryScrap : BaseItemActionEntry
{
	/// <summary>
	/// Recipe returned by GetScrapableRecipe; only its result type and experience gain are used.
	/// </summary>
	private Recipe scrapRecipe;

	private string scrapFailedTooltip;

	private int scrapState;

	private float resultCount = 1f;

	private float craftTime = -1f;

	private float removeCount = -1f;

	public ItemActionEntryScrap(XUiController controller) : base(controller, A.IT.CC(224185), A.IT.CC(224228), A.IT.CC(222301), A.IT.CC(222354))
	{
		this.scrapFailedTooltip = Localization.Get(A.IT.CC(222575), string.Empty);
	}

	// Process events when the controller is activated.
	public override void OnActivated()
	{
		XUiC_ItemStack sender = (XUiC_ItemStack)base.ItemController;
		sender.LockChangedEvent += this.OnLockChanged;
		// Works on a clone so the slot changes only after the queue accepts the recipe.
		ItemStack itemStack = sender.ItemStack.Clone();
		Recipe scrapableRecipe = CraftingManager.GetScrapableRecipe(itemStack.itemValue, itemStack.count);
		if (scrapableRecipe == null)
		{
			return;
		}
		this.scrapRecipe = scrapableRecipe;
		XUiController xuiController = XUi.Instance.FindWindowGroupByName(A.IT.CC(224142));
		// The first window group is used only when it exists and is showing; otherwise the other
		// named group is looked up.
		if (xuiController == null || !xuiController.WindowGroup.isShowing)
		{
			xuiController = XUi.Instance.FindWindowGroupByName(A.IT.CC(223803));
		}
		XUiC_CraftingWindowGroup craftingWindowGroup = xuiController.GetChildByType<XUiC_CraftingWindowGroup>();
		if (craftingWindowGroup == null)
		{
			return;
		}
		ItemClass resultClass = ItemClass.GetForId(this.scrapRecipe.itemValueType);
		ItemClass scrapClass = ItemClass.GetForId(itemStack.itemValue.type);
		this.craftTime = (int)resultClass.CraftComponentTime;
		int totalWeight = scrapClass.GetWeight() * itemStack.count;
		int resultWeight = resultClass.GetWeight();
		// Whole result items covered by the total weight: 3 items of weight 10 give 30, and a
		// result of weight 4 gives 7; a result heavier than the total gives 0, so nothing is
		// queued.
		int count = totalWeight / resultWeight;
		if (count == 0)
		{
			return;
		}
		// Input items consumed, rounded to the nearest whole number: 7 times 4 divided by 10 is
		// 2.8, and adding 0.5 gives 3.
		int ingredientCount = (int)((float)(count * resultWeight) / (float)scrapClass.GetWeight() + 0.5f);
		if (craftingWindowGroup != null && count > 0)
		{
			Recipe recipe = new Recipe();
			// Only 75 percent of the output is produced, truncated but at least 1, so 7 becomes 5.
			count = (int)((float)count * 0.75f);
			if (count <= 0)
			{
				count = 1;
			}
			recipe.count = count;
			recipe.craftExpGain = this.scrapRecipe.craftExpGain;
			recipe.ingredients.Add(new ItemStack(itemStack.itemValue, ingredientCount));
			recipe.itemValueType = resultClass.Id;
			// Crafting time is the result class's component time for each output item.
			recipe.craftingTime = resultClass.CraftComponentTime * (float)count;
			if (!craftingWindowGroup.AddItemToQueue(recipe, 1))
			{
				this.ShowScrapFailed();
			}
			else
			{
				// The slot keeps the items not consumed, or becomes empty at zero; the window
				// group is then marked dirty so it redraws.
				itemStack.count -= ingredientCount;
				((XUiC_ItemStack)base.ItemController).ItemStack = ((itemStack.count <= 0) ? ItemStack.Empty.Clone() : itemStack.Clone());
				base.ItemController.WindowGroup.Controller.SetAllChildrenDirty();
			}
		}
	}

	// Shows the scrap failure message.
	private void ShowScrapFailed()
	{
		GameManager.Instance.ShowTooltip(this.scrapFailedTooltip);
		Audio.Manager.PlayInsidePlayerHead(A.IT.CC(109912));
	}

	// Stack elaped event.
	private void OnScrapTimeElapsed(float _time, XUiC_ItemStack _sender)
	{
		EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
		XUiM_PlayerInventory playerInventory = XUi.Instance.PlayerInventory;
		XUiC_ItemStack xuiC_ItemStack = (XUiC_ItemStack)base.ItemController;
		ItemStack itemStack = xuiC_ItemStack.ItemStack.Clone();
		itemStack.count -= (int)this.removeCount;
		xuiC_ItemStack.ItemStack = itemStack;
		ItemStack itemStack2 = new ItemStack(new ItemValue(this.scrapRecipe.itemValueType, false), (int)this.resultCount);
		// When the inventory cannot take the result items, they are dropped in the world at the
		// local player's position.
		if (!playerInventory.AddItem(itemStack2, true))
		{
			GameManager.Instance.ItemDropServer(itemStack2, localPlayer.GetPosition(), new Vector3(0.5f, 0f, 0.5f), -1, 60f);
		}
	}

	// Callback for when a lock state has changed.
	private void OnLockChanged(XUiC_ItemStack.LockTypes _type, XUiC_ItemStack _sender)
	{
		XUiC_ItemStack xuiC_ItemStack = (XUiC_ItemStack)base.ItemController;
		// A stack left at count 0 is replaced with an empty stack before the slot is unlocked.
		if (xuiC_ItemStack.ItemStack.count == 0)
		{
			xuiC_ItemStack.ItemStack = ItemStack.Empty.Clone();
		}
		xuiC_ItemStack.TimeIntervalElapsedEvent -= this.OnScrapTimeElapsed;
		xuiC_ItemStack.UnlockStack();
		// Removes itself so it runs only once for each activation.
		xuiC_ItemStack.LockChangedEvent -= this.OnLockChanged;
	}
}
