/*
 * Runs a crafting window made of a grid of input stacks, a one-slot output grid, preview sprites
 * and labels. It advances a timed craft each frame and hands the results to the player's bag or
 * belt, dropping what does not fit. UpdateCraftedItem decides what the grid makes: an ordinary
 * recipe, a repair of a worn item with its tools, or a weight-based scrap stub. StartCrafting arms
 * it, and Update counts timeToNextCraft down and calls setOutputItem, which removes ingredients
 * and delivers stacks. Placing an item into the output slot runs the reverse path: the grid is
 * filled with the item's parts or its scrap ingredients, and breakDownType records which.
 * Initialize must run first, because most methods dereference the components it resolves.
 */
using System;
using System.Collections.Generic;
using Audio;
using UnityEngine;

public class NGuiInvGridCrafting : NGuiInvGrid, INGuiButtonOnClick, IInvGridChangedListener
{
	/// <summary>
	/// Read-only view of breakDownType, which stays None unless an item in the output slot has been
	/// broken down into the grid.
	/// </summary>
	public NGuiInvGridCrafting.BreakdownType ItemBreakDownType
	{
		get
		{
			return this.breakDownType;
		}
	}

	/// <summary>
	/// Starts outside any breakdown and subscribes to world changes. OnDestroy removes that handler
	/// again.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.breakDownType = NGuiInvGridCrafting.BreakdownType.None;
		GameManager.Instance.OnWorldChanged += this.onWorldChanged;
	}

	protected void OnDestroy()
	{
		// GameManager.Instance may already be gone during teardown, so the handler is only removed
		// while it still exists.
		if (GameManager.Instance != null)
		{
			GameManager.Instance.OnWorldChanged -= this.onWorldChanged;
		}
	}

	/// <summary>
	/// Resolves child objects into the ui* fields and registers this grid as Instance and as change
	/// listener of the output grid, so OnInvGridItemAdded/Removed are called. Most optional
	/// Transforms are checked before use. RecipeList must be assigned, because the bag and
	/// quick-access grids are taken from its list component at the end.
	/// </summary>
	public void Initialize()
	{
		NGuiInvGridCrafting.Instance = this;
		this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		this.grid = base.transform.Find("Grid").transform;
		this.uiGrid = this.grid.gameObject.GetComponent<UIGrid>();
		// Rows wrap after col slots, matching the col × row layout that every CraftingGrid built
		// here uses.
		this.uiGrid.maxPerLine = this.col;
		if (this.CraftedGrid)
		{
			this.uiInvGridCraftedItem = this.CraftedGrid.GetComponent<NGuiInvGridCrafted>();
			this.uiInvGridCraftedItem.AddChangeListener(this);
		}
		if (this.RecipeList)
		{
			this.uiCraftableList = this.RecipeList.GetComponent<NGuiListCraftableItems>();
		}
		if (this.btnCraft)
		{
			this.btnCraft.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (this.sprPreview)
		{
			this.uiSprPreview = this.sprPreview.GetComponent<UISprite>();
		}
		if (this.sprPreviewFilled)
		{
			this.uiSprPreviewFilled = this.sprPreviewFilled.GetComponent<UISprite>();
		}
		if (this.sprPreviewPercentage)
		{
			this.uiSprPreviewPercentage = this.sprPreviewPercentage.GetComponent<UISprite>();
		}
		if (this.lblCountValue)
		{
			this.uiLblCountValue = this.lblCountValue.GetComponent<UILabel>();
		}
		if (this.lblTimeValue)
		{
			this.uiLblTimeValue = this.lblTimeValue.GetComponent<UILabel>();
		}
		if (this.lblOutput)
		{
			this.uiLblOutput = this.lblOutput.GetComponent<UILabel>();
		}
		if (this.uiCraftableList.InvGridBag != null)
		{
			this.uiBag = this.uiCraftableList.InvGridBag.GetComponent<NGuiInvGrid>();
		}
		if (this.uiCraftableList.InvGridQuickAccess != null)
		{
			this.uiQuickAccess = this.uiCraftableList.InvGridQuickAccess.GetComponent<NGuiInvGrid>();
		}
	}

	/// <summary>
	/// Redraws both grids when the window reopens and restores the view for whatever state it was
	/// left in.
	/// </summary>
	protected void OnEnable()
	{
		this.UpdateContent();
		this.uiInvGridCraftedItem.UpdateContent();
		// A weapon the user left in the output slot in Part mode is taken apart again from its
		// first weapon-part recipe. This path returns early, skipping the normal background
		// refresh.
		if (this.breakDownType == NGuiInvGridCrafting.BreakdownType.Part && this.uiInvGridCraftedItem.IsItemPlacedByUser() && !this.uiInvGridCraftedItem.GetItemStack()[0].IsEmpty())
		{
			Recipe firstWeaponPartRecipe = CraftingManager.GetFirstWeaponPartRecipe(this.uiInvGridCraftedItem.GetItemStack()[0].itemValue);
			this.currRecipe = firstWeaponPartRecipe;
			if (firstWeaponPartRecipe != null)
			{
				this.breakDownPartBasedItem(firstWeaponPartRecipe);
				this.updateGridBackgroundForRecipePreview(firstWeaponPartRecipe);
				return;
			}
		}
		else if (this.currRecipe == null)
		{
			this.uiSprPreview.gameObject.SetActive(false);
			this.uiSprPreviewFilled.gameObject.SetActive(false);
			this.timeToNextCraft = -1f;
		}
		else
		{
			// UpdateCraftedItem can overwrite timeToNextCraft in several branches, so the running
			// countdown is saved and put back to keep a craft in progress from restarting.
			float savedTimeToNextCraft = this.timeToNextCraft;
			this.UpdateCraftedItem(NGuiInvGridCrafting.UpdateCraftedItemReason.None);
			this.timeToNextCraft = savedTimeToNextCraft;
		}
		this.updateGridBackgroundForRecipe(false);
	}

	protected override void createSlots()
	{
		// Rebuilding the slots also redraws their recipe background.
		base.createSlots();
		this.updateGridBackgroundForRecipe(false);
	}

	public override void OnItemCountChanged(int _idx, int _count)
	{
		// In Recipe mode the grid holds the scrap ingredients generated for the output item.
		// Changing a count there discards the output item and returns to normal crafting, keeping
		// the new count in the grid.
		base.OnItemCountChanged(_idx, _count);
		if (this.breakDownType == NGuiInvGridCrafting.BreakdownType.Recipe)
		{
			this.uiInvGridCraftedItem.GetItemStack()[0] = ItemStack.Empty.Clone();
			this.uiInvGridCraftedItem.UpdateContent();
			this.items[_idx].count = _count;
			this.UpdateContent();
			this.breakDownType = NGuiInvGridCrafting.BreakdownType.None;
		}
	}

	public override void OnItemRemoved(int _idx)
	{
		// In Part mode, removing a generated part clears the output item and ends the breakdown.
		// Afterwards, if the grid can no longer craft the current recipe, crafting stops and the
		// timers, count label, recipe and name are all reset.
		base.OnItemRemoved(_idx);
		if (this.breakDownType == NGuiInvGridCrafting.BreakdownType.Part)
		{
			this.uiInvGridCraftedItem.ClearItemStack();
			this.uiInvGridCraftedItem.UpdateContent();
			this.breakDownType = NGuiInvGridCrafting.BreakdownType.None;
		}
		CraftingGrid craftingGrid = new CraftingGrid(this.items, this.col, this.row);
		if (this.currRecipe == null || !craftingGrid.CanCraft(this.currRecipe))
		{
			this.isCrafting = false;
			this.uiSprPreviewFilled.fillAmount = 0f;
			this.uiSprPreviewPercentage.fillAmount = 0f;
			this.uiSprPreview.gameObject.SetActive(false);
			this.uiSprPreviewFilled.gameObject.SetActive(false);
			this.resetTimers();
			this.resetOutputCount();
			this.resetCurrentRecipe();
			this.setRecipeName();
		}
	}

	public override void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		// Adding an item ends a Part breakdown the same way, then re-evaluates which recipe the
		// grid now makes.
		base.OnItemAdded(_idx, _itemStack);
		if (this.breakDownType == NGuiInvGridCrafting.BreakdownType.Part)
		{
			this.uiInvGridCraftedItem.ClearItemStack();
			this.uiInvGridCraftedItem.UpdateContent();
			this.breakDownType = NGuiInvGridCrafting.BreakdownType.None;
		}
		this.UpdateCraftedItem(NGuiInvGridCrafting.UpdateCraftedItemReason.None);
	}

	public Recipe GetCraftableRecipe()
	{
		return this.currRecipe;
	}

	/// <summary>
	/// True when any input slot holds the same item type as output slot 0.
	/// </summary>
	protected bool inputMatchesOutput()
	{
		foreach (ItemStack itemStack in this.items)
		{
			if (itemStack.itemValue.type.Equals(this.uiInvGridCraftedItem.GetItemStack()[0].itemValue.type))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first non-empty input value, or a fresh clone of ItemValue.None when every slot
	/// is empty.
	/// </summary>
	protected ItemValue matchingInputItem()
	{
		foreach (ItemStack itemStack in this.items)
		{
			if (!itemStack.itemValue.IsEmpty())
			{
				return itemStack.itemValue;
			}
		}
		return ItemValue.None.Clone();
	}

	/// <summary>
	/// Returns -1 without a recipe. The CraftTimer game stat changes the recipe time: 0 makes
	/// crafting instant, 2 halves it (30 becomes 15), and any other value keeps it. Many callers
	/// treat a result of 0 as the instant-craft case.
	/// </summary>
	protected float GetModifiedRecipeTime()
	{
		float craftTime = -1f;
		if (this.currRecipe != null)
		{
			craftTime = this.currRecipe.craftingTime;
			if (GameStats.GetInt(EnumGameStats.CraftTimer) == 0)
			{
				craftTime = 0f;
			}
			else if (GameStats.GetInt(EnumGameStats.CraftTimer) == 2)
			{
				craftTime /= 2f;
			}
		}
		return craftTime;
	}

	/// <summary>
	/// With no recipe, the time label shows 00:00, the countdown goes to the -1 sentinel and
	/// nothing is left to craft. The tick baseline always moves to now. A -1 countdown is re-armed
	/// from GetModifiedRecipeTime, which itself gives -1 while there is still no recipe.
	/// </summary>
	protected void resetTimers()
	{
		if (this.currRecipe == null)
		{
			this.uiLblTimeValue.text = string.Format("{0:00}:{1:00}", 0, 0);
			this.timeToNextCraft = -1f;
			this.TotalLeftToCraft = 0;
		}
		this.worldTickTimer = GameTimer.Instance.ticks;
		if (this.timeToNextCraft == -1f)
		{
			this.timeToNextCraft = this.GetModifiedRecipeTime();
		}
	}

	/// <summary>
	/// Only clears the count label when no recipe is selected; with a recipe the label is left to
	/// updateOutputCount.
	/// </summary>
	protected void resetOutputCount()
	{
		if (this.currRecipe == null)
		{
			this.uiLblCountValue.text = "0";
		}
	}

	/// <summary>
	/// Drops the current recipe and hides both preview sprites with zero fill. Timers and labels
	/// are left to resetTimers, resetOutputCount and setRecipeName.
	/// </summary>
	protected void resetCurrentRecipe()
	{
		this.uiSprPreviewFilled.fillAmount = 0f;
		this.uiSprPreviewPercentage.fillAmount = 0f;
		this.currRecipe = null;
		this.uiSprPreview.gameObject.SetActive(false);
		this.uiSprPreviewFilled.gameObject.SetActive(false);
	}

	/// <summary>
	/// Crafting stays on only if it was already on, a recipe exists and the grid is not empty.
	/// While it is off, the timers and count label are reset. Update calls this first every frame
	/// and stops there when it returns false.
	/// </summary>
	protected bool checkIsCraftingValid()
	{
		this.isCrafting = (this.isCrafting && this.currRecipe != null && !this.IsItemStackEmpty());
		if (!this.isCrafting)
		{
			this.resetTimers();
			this.resetOutputCount();
		}
		return this.isCrafting;
	}

	/// <summary>
	/// Refreshes the recipe name first. During crafting, an output slot whose item differs from the
	/// recipe or cannot stack is rejected: the player gets a tooltip, the output is moved out and
	/// true is returned. Otherwise a zero tick baseline is set to now and false is returned.
	/// </summary>
	protected bool checkIsOutputValid()
	{
		this.setRecipeName();
		if (this.isCrafting && !this.isOutputEmpty() && !this.checkOutputMatchesAndCanStack())
		{
			this.gameManager.ShowTooltip("!Invalid!\r\nOutput does not match input.\r\nPlease clear crafted slot.");
			this.putOutputInBagOrQuickAccess();
			return true;
		}
		if (this.worldTickTimer == 0UL)
		{
			this.worldTickTimer = GameTimer.Instance.ticks;
		}
		return false;
	}

	protected bool checkOutputMatchesAndCanStack()
	{
		// Requires currRecipe to be set, since the recipe's output type indexes ItemClass.list.
		return this.currRecipe.itemValueType == this.uiInvGridCraftedItem.GetItemStack()[0].itemValue.type && ItemClass.list[this.currRecipe.itemValueType].CanStack();
	}

	protected void setRecipeName()
	{
		if (this.currRecipe == null)
		{
			this.uiLblOutput.text = string.Empty;
		}
		else
		{
			this.uiLblOutput.text = Localization.Get(this.currRecipe.GetName(), string.Empty);
		}
	}

	/// <summary>
	/// Delivers the batch or batches whose time has run out. A pending repaired item
	/// (craftedItemValue) becomes the result and grants skill experience. Otherwise a new item of
	/// the recipe's type is built and either assembled from grid parts and attachments or given a
	/// quality.
	/// </summary>
	protected void setOutputItem()
	{
		ItemValue itemValue = ItemValue.None.Clone();
		if (this.craftedItemValue != null && !this.craftedItemValue.IsEmpty() && !this.craftedItemValue.Equals(ItemValue.None))
		{
			itemValue = this.craftedItemValue.Clone();
			// craftedItemValue is cleared at once, so the repaired item is delivered only by this
			// call.
			this.craftedItemValue = ItemValue.None.Clone();
			if (this.gameManager.World.GetLocalPlayer().Skills != null)
			{
				Skill skill = this.gameManager.World.GetLocalPlayer().Skills.GetSkill(itemValue.type, false);
				ItemClass itemClass = ItemClass.GetForId(itemValue.type);
				if (skill != null && itemClass != null)
				{
					skill.AddExperience(itemClass.CraftingSkillExp, true, -1, true);
				}
			}
		}
		else
		{
			itemValue = new ItemValue(this.currRecipe.itemValueType, false);
			if (ItemClass.GetForId(itemValue.type).HasParts)
			{
				// For a part-based item, each part index i takes the first input whose item class
				// Part equals i.
				for (int i = 0; i < itemValue.Parts.Length; i++)
				{
					for (int j = 0; j < this.items.Length; j++)
					{
						if (!this.items[j].IsEmpty())
						{
							ItemValue partValue = this.items[j].itemValue;
							if ((int)ItemClass.GetForId(partValue.type).Part == i)
							{
								itemValue.Parts[i] = partValue.Clone();
								break;
							}
						}
					}
				}
				// An input matching a recipe ingredient whose count is 0 becomes an attachment.
				// The array is copied into one a slot longer with that input appended, one unit is
				// taken from the slot here, and the slot is cleared when it reaches zero. Only the
				// first matching ingredient counts for each slot.
				for (int k = 0; k < this.items.Length; k++)
				{
					if (!this.items[k].IsEmpty())
					{
						ItemValue slotValue = this.items[k].itemValue;
						for (int l = 0; l < this.currRecipe.ingredients.Count; l++)
						{
							ItemStack itemStack = this.currRecipe.ingredients[l];
							if (itemStack.itemValue.type == slotValue.type && itemStack.count == 0)
							{
								int attachmentCount = itemValue.Attachments.Length;
								ItemValue[] attachments = new ItemValue[attachmentCount + 1];
								for (int m = 0; m < attachmentCount; m++)
								{
									attachments[m] = itemValue.Attachments[m].Clone();
								}
								attachments[attachmentCount] = this.items[k].itemValue.Clone();
								itemValue.Attachments = attachments;
								this.items[k].count--;
								if (this.items[k].count == 0)
								{
									this.items[k].Clear();
								}
								break;
							}
						}
					}
				}
			}
			else if (ItemClass.GetForId(itemValue.type).HasQuality)
			{
				// Quality comes from the crafting skill when there is one: (Level − 1) × 6 plus
				// PercentThisLevel × 6 truncated, so level 5 at 50% gives 24 + 3 = 27. Without a
				// skill it is player level × 10 plus a random 0–49. Either way it is clamped to
				// 1…cItemMaxQuality.
				Skill skill = this.gameManager.World.GetLocalPlayer().Skills.GetSkill(itemValue.type, false);
				ItemClass itemClass = ItemClass.GetForId(itemValue.type);
				float quality = 0f;
				if (skill != null && itemClass != null)
				{
					quality = (skill.Level - 1) * 6 + (int)(skill.PercentThisLevel * 6f);
					skill.AddExperience(itemClass.CraftingSkillExp, true, -1, true);
				}
				else
				{
					quality = this.gameManager.World.GetLocalPlayer().GetLevel() * 10 + UnityEngine.Random.Range(0, 50);
				}
				itemValue.Quality = Mathf.Clamp((int)quality, 1, Constants.cItemMaxQuality);
			}
		}
		// Instant recipes deliver every remaining batch at once. Timed recipes deliver 1 batch
		// plus one more for each full recipe time the countdown went past zero, capped at
		// TotalLeftToCraft. A 10 s recipe with timeToNextCraft at −25 gives 1 + 2 = 3 batches.
		int craftCount;
		if (this.GetModifiedRecipeTime() == 0f)
		{
			craftCount = this.TotalLeftToCraft;
		}
		else
		{
			craftCount = 1;
			craftCount += (int)Math.Truncate(Mathf.Abs(this.timeToNextCraft) / this.GetModifiedRecipeTime());
			craftCount = Mathf.Clamp(craftCount, 0, this.TotalLeftToCraft);
		}
		// Ingredients for all delivered batches are taken from the grid before any output is
		// handed out, and SetContent redraws the grid.
		new CraftingGrid(this.items, this.col, this.row).Remove(this.currRecipe, craftCount);
		this.SetContent(this.items);
		// Output is split into full stacks of the item's Stacknumber plus a remainder: 3 batches
		// of 50 with a stack size of 64 give 64, 64 and 22. Each stack goes to the bag or quick
		// access, or to the ground when it doesn't fit.
		int itemsLeft = craftCount * this.currRecipe.count;
		int stackSize = ItemClass.GetForId(this.currRecipe.itemValueType).Stacknumber.Value;
		while (itemsLeft > stackSize)
		{
			this.putItemStackInBagOrQuickAccess(new ItemStack(itemValue.Clone(), stackSize));
			itemsLeft -= stackSize;
			// For quality items, the quality is rolled again after each full stack, so later
			// stacks can differ from the first. Skill experience is added with each roll.
			if (ItemClass.GetForId(itemValue.type).HasQuality)
			{
				Skill skill = this.gameManager.World.GetLocalPlayer().Skills.GetSkill(itemValue.type, false);
				ItemClass itemClass = ItemClass.GetForId(itemValue.type);
				float quality = 0f;
				if (skill != null && itemClass != null)
				{
					quality = (skill.Level - 1) * 6 + (int)(skill.PercentThisLevel * 6f);
					skill.AddExperience(itemClass.CraftingSkillExp, true, -1, true);
				}
				else
				{
					quality = this.gameManager.World.GetLocalPlayer().GetLevel() * 10 + UnityEngine.Random.Range(0, 50);
				}
				itemValue.Quality = Mathf.Clamp((int)quality, 1, Constants.cItemMaxQuality);
			}
		}
		if (itemsLeft > 0)
		{
			this.putItemStackInBagOrQuickAccess(new ItemStack(itemValue.Clone(), itemsLeft));
		}
		this.TotalLeftToCraft -= craftCount;
		// The sound, experience and craftable-list refresh only happen when at least one batch was
		// delivered.
		if (craftCount > 0)
		{
			Manager.BroadcastPlay("UIForgeItemCrafted");
			this.updateExp(craftCount);
			this.uiCraftableList.RefreshCraftableItems();
		}
		// With batches left on a timed recipe, crafting pauses when the next batch would not fit,
		// showing a tooltip. Otherwise the countdown restarts at the full recipe time.
		if (this.TotalLeftToCraft > 0)
		{
			if (this.GetModifiedRecipeTime() != 0f)
			{
				if (!this.canPlaceItemStackInBagOrQuickAccess(new ItemStack(itemValue.Clone(), this.currRecipe.count), true))
				{
					this.isCrafting = false;
					return;
				}
				this.timeToNextCraft = this.GetModifiedRecipeTime();
				return;
			}
		}
		else if (this.TotalLeftToCraft == 0)
		{
			// After the last batch everything is reset, and UpdateCraftedItem picks whatever the
			// leftover grid can make next.
			this.isCrafting = false;
			this.timeToNextCraft = -1f;
			this.resetCurrentRecipe();
			this.resetTimers();
			this.resetOutputCount();
			this.UpdateCraftedItem(NGuiInvGridCrafting.UpdateCraftedItemReason.None);
			return;
		}
	}

	/// <summary>
	/// The first craft of a recipe not yet in AlreadyCraftedList adds and unlocks it in the list
	/// and earns no experience. Each later craft earns craftExpGain. Three crafts of a new recipe
	/// with craftExpGain 5 give 2 × 5 = 10 experience. Nothing happens without a recipe list.
	/// </summary>
	protected void updateExp(int craftCount)
	{
		if (this.currRecipe != null)
		{
			if (this.uiCraftableList != null)
			{
				if (this.isRecipeNew)
				{
					this.uiCraftableList.AddRecipe(this.currRecipe);
					this.uiCraftableList.UnlockRecipe(this.currRecipe);
					this.isRecipeNew = false;
					craftCount--;
				}
				if (this.doesRecipeGainExp && craftCount > 0)
				{
					this.gameManager.World.GetLocalPlayer().AddExp(this.currRecipe.craftExpGain * craftCount);
				}
			}
		}
	}

	protected void UpdateCraftingCount()
	{
		// TotalLeftToCraft becomes RemoveRecipeFromItemStack's result when the grid can craft the
		// recipe, otherwise 0. Zero or less stops crafting and clears the recipe.
		this.TotalLeftToCraft = ((new CraftingGrid(this.items, this.col, this.row).CanCraft(this.currRecipe) ? this.currRecipe.RemoveRecipeFromItemStack(ItemStack.Clone(this.items), -1) : 0));
		if (this.TotalLeftToCraft <= 0)
		{
			this.isCrafting = false;
			this.resetCurrentRecipe();
		}
	}

	/// <summary>
	/// Game ticks since worldTickTimer. The subtraction is unsigned, so the baseline must not be
	/// ahead of the current tick.
	/// </summary>
	protected ulong getTicksPassed()
	{
		return GameTimer.Instance.ticks - this.worldTickTimer;
	}

	/// <summary>
	/// Whole seconds since the baseline at 20 ticks per second, minus this frame's deltaTime. 45
	/// ticks give 2 − dt, about 1.98 at 60 fps. Below 20 ticks the result is negative.
	/// </summary>
	protected float getSecondsPassed()
	{
		return Mathf.Floor(this.getTicksPassed() / 20UL) - Time.deltaTime;
	}

	/// <summary>
	/// Elapsed seconds modulo the recipe time, or 0 for instant recipes.
	/// </summary>
	protected float getTimeLeft()
	{
		if (this.GetModifiedRecipeTime() != 0f)
		{
			return this.getSecondsPassed() % this.GetModifiedRecipeTime();
		}
		return 0f;
	}

	/// <summary>
	/// Number of whole recipe times in the elapsed seconds. Instant recipes give a fixed 64.
	/// </summary>
	protected int getInstantCraftAmount()
	{
		if (this.GetModifiedRecipeTime() != 0f)
		{
			return (int)(this.getSecondsPassed() / this.GetModifiedRecipeTime());
		}
		return 64;
	}

	protected int getTotalLeftToCraft()
	{
		return this.TotalLeftToCraft;
	}

	/// <summary>
	/// While crafting, both fill bars show the finished share of the current batch: a 10 s recipe
	/// with 2.5 s left fills 0.75. Otherwise the preview is hidden and the output slot's background
	/// highlight is switched off.
	/// </summary>
	protected void updateOutputPreview()
	{
		if (this.isCrafting)
		{
			this.uiSprPreviewPercentage.fillAmount = 1f - this.timeToNextCraft / this.GetModifiedRecipeTime();
			this.uiSprPreviewFilled.fillAmount = this.uiSprPreviewPercentage.fillAmount;
			return;
		}
		this.uiSprPreviewFilled.fillAmount = 0f;
		this.uiSprPreviewPercentage.fillAmount = 0f;
		this.uiSprPreview.gameObject.SetActive(false);
		this.uiSprPreviewFilled.gameObject.SetActive(false);
		if (this.uiInvGridCraftedItem != null)
		{
			this.uiInvGridCraftedItem.EnableBackground(0, false);
		}
	}

	/// <summary>
	/// Remaining time is the full time of every batch except the current one, plus the current
	/// countdown. Three batches of 10 s with 4.5 s left give 24.5, shown as 00:24. Negative totals
	/// show 00:00, and instant recipes always show zero.
	/// </summary>
	protected void updateTotalTimeLeft()
	{
		float timeLeft = (this.GetModifiedRecipeTime() != 0f) ? ((this.getTotalLeftToCraft() - 1) * this.GetModifiedRecipeTime() + this.timeToNextCraft) : 0f;
		timeLeft = ((timeLeft > 0f) ? timeLeft : 0f);
		this.uiLblTimeValue.text = string.Format("{0:00}:{1:00}", (int)timeLeft / 60, (int)timeLeft % 60);
	}

	/// <summary>
	/// Shows the items still to come, batches × recipe.count. With no recipe the label is left
	/// unchanged.
	/// </summary>
	protected void updateOutputCount()
	{
		if (this.currRecipe != null)
		{
			this.uiLblCountValue.text = (this.getTotalLeftToCraft() * this.currRecipe.count).ToString();
		}
	}

	/// <summary>
	/// Redraws the output slot only when its count differs from oldStackCount. For timed recipes
	/// the crafted sound plays on every change; for instant ones it plays only once the input grid
	/// is empty.
	/// </summary>
	protected void updateOutputStack(int oldStackCount)
	{
		if (oldStackCount != this.uiInvGridCraftedItem.GetItemStack()[0].count)
		{
			this.uiInvGridCraftedItem.SetContent(new ItemStack[]
			{
				this.uiInvGridCraftedItem.GetItemStack()[0]
			}, true);
			if ((this.GetModifiedRecipeTime() == 0f && this.IsItemStackEmpty()) || this.GetModifiedRecipeTime() != 0f)
			{
				Manager.BroadcastPlay("UIForgeItemCrafted");
			}
		}
	}

	/// <summary>
	/// Same countdown step that Update performs inline: subtract the elapsed whole seconds when at
	/// least one has passed, otherwise the frame's deltaTime.
	/// </summary>
	protected void updateTimersDelta()
	{
		if (this.getSecondsPassed() > 0f)
		{
			this.timeToNextCraft -= this.getSecondsPassed();
			return;
		}
		this.timeToNextCraft -= Time.deltaTime;
	}

	/// <summary>
	/// Moves the tick baseline to now, so the next elapsed reading starts from here.
	/// </summary>
	protected void updateTimersTick()
	{
		this.worldTickTimer = GameTimer.Instance.ticks;
	}

	/// <summary>
	/// Each frame while crafting: advance the countdown, reset the tick baseline, deliver when the
	/// countdown is done or the recipe is instant, then refresh time, count and preview. Because
	/// the baseline is reset every frame, the whole-second branch only applies after a gap of 20
	/// ticks or more, such as after the component was disabled or SetCraftingData restored an older
	/// baseline. Normal frames subtract deltaTime.
	/// </summary>
	protected void Update()
	{
		if (!this.checkIsCraftingValid())
		{
			return;
		}
		if (Mathf.Floor(this.getTicksPassed() / 20UL) - Time.deltaTime > 0f)
		{
			this.timeToNextCraft -= Mathf.Floor(this.getTicksPassed() / 20UL) - Time.deltaTime;
		}
		else
		{
			this.timeToNextCraft = this.timeToNextCraft - Time.deltaTime;
		}
		this.worldTickTimer = GameTimer.Instance.ticks;
		if (this.currRecipe != null)
		{
			if ((this.GetModifiedRecipeTime() == 0f || this.timeToNextCraft <= 0f) && this.isCrafting)
			{
				this.setOutputItem();
			}
		}
		this.updateTotalTimeLeft();
		this.updateOutputCount();
		this.updateOutputPreview();
	}

	/// <summary>
	/// Clears out grid items the current recipe won't use before crafting starts. Removed stacks go
	/// to the bag or quick access, and what doesn't fit is dropped at the player's position. The
	/// four branches are checked in order and only one runs; the crafting grid is redrawn at the
	/// end in every case.
	/// </summary>
	public void ClearBadItems()
	{
		// A wildcard forge recipe accepts anything with weight, so only stacks whose item-class
		// weight is 0 are moved out.
		if (this.currRecipe != null && this.currRecipe.wildcardForgeCategory && !this.IsItemStackEmpty())
		{
			new CraftingGrid(this.items, this.col, this.row);
			for (int i = 0; i < this.items.Length; i++)
			{
				if (!this.items[i].IsEmpty() && ItemClass.GetForId(this.items[i].itemValue.type).GetWeight() == 0)
				{
					if (this.items[i].IsEmpty())
					{
						this.items[i] = ItemStack.Empty.Clone();
					}
					else
					{
						NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.uiBag, this.uiQuickAccess, ref this.items[i], null, null);
						if (!this.items[i].IsEmpty())
						{
							this.dropItemStackOnGround(this.items[i].Clone());
							this.items[i].Clear();
						}
						else
						{
							this.items[i] = ItemStack.Empty.Clone();
						}
					}
				}
			}
			this.uiBag.UpdateContent();
			this.uiQuickAccess.UpdateContent();
		}
		else if (this.currRecipe != null)
		{
			// With a normal recipe, every slot whose type matches no ingredient is moved out.
			// Empty slots that match none are reset to a fresh empty stack.
			CraftingGrid craftingGrid = new CraftingGrid(this.items, this.col, this.row);
			for (int j = 0; j < this.items.Length; j++)
			{
				bool isIngredient = false;
				for (int k = 0; k < this.currRecipe.ingredients.Count; k++)
				{
					ItemStack itemStack = this.currRecipe.ingredients[k];
					if (itemStack.itemValue.type == this.items[j].itemValue.type)
					{
						isIngredient = true;
						break;
					}
				}
				if (!isIngredient)
				{
					if (this.items[j].IsEmpty())
					{
						this.items[j] = ItemStack.Empty.Clone();
					}
					else
					{
						bool transferred = NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.uiBag, this.uiQuickAccess, ref this.items[j], null, null);
						if (!this.items[j].IsEmpty())
						{
							this.dropItemStackOnGround(this.items[j].Clone());
							this.items[j].Clear();
						}
						else
						{
							this.items[j] = ItemStack.Empty.Clone();
						}
					}
				}
			}
			this.uiBag.UpdateContent();
			this.uiQuickAccess.UpdateContent();
		}
		else if (!this.isCrafting && this.breakDownType == NGuiInvGridCrafting.BreakdownType.None)
		{
			// With no recipe, no crafting and no breakdown, every stack is moved out.
			for (int l = 0; l < this.items.Length; l++)
			{
				if (this.items[l].IsEmpty())
				{
					this.items[l] = ItemStack.Empty.Clone();
				}
				else
				{
					bool transferred = NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.uiBag, this.uiQuickAccess, ref this.items[l], null, null);
					if (!this.items[l].IsEmpty())
					{
						this.dropItemStackOnGround(this.items[l].Clone());
						this.items[l].Clear();
					}
					else
					{
						this.items[l] = ItemStack.Empty.Clone();
					}
				}
			}
			this.uiBag.UpdateContent();
			this.uiQuickAccess.UpdateContent();
		}
		else if (this.breakDownType != NGuiInvGridCrafting.BreakdownType.None)
		{
			// In a breakdown the grid contents were generated from the output item by
			// OnOutputItemAdded. Only the output is returned, and the grid is cleared rather than
			// returning both.
			this.putOutputInBagOrQuickAccess();
			for (int m = 0; m < this.items.Length; m++)
			{
				this.items[m].Clear();
			}
			this.uiBag.UpdateContent();
			this.uiQuickAccess.UpdateContent();
			this.resetCurrentRecipe();
			this.resetTimers();
			this.resetOutputCount();
			this.currRecipe = null;
			this.setRecipeName();
		}
		this.SetContent(this.items);
		this.UpdateContent();
	}

	/// <summary>
	/// Decides what the grid will make and refreshes the preview and labels. The recipe is detected
	/// again from the grid unless crafting is running or SetSelectedRecipe asked to keep a list
	/// choice. That request lasts for one call only.
	/// </summary>
	public void UpdateCraftedItem(NGuiInvGridCrafting.UpdateCraftedItemReason _reason = NGuiInvGridCrafting.UpdateCraftedItemReason.None)
	{
		if (this.uiInvGridCraftedItem == null)
		{
			return;
		}
		int outputCount = 0;
		if (this.preventAutoRecipeSelectionOnNextUpdate || this.isCrafting)
		{
			this.preventAutoRecipeSelectionOnNextUpdate = false;
		}
		else
		{
			this.currRecipe = CraftingManager.GetCraftableRecipe(new CraftingGrid(ItemStack.Clone(this.items), this.col, this.row), out outputCount);
		}
		this.TotalLeftToCraft = 0;
		float totalTime = 0f;
		float scrapCount = 0f;
		// Only outside a breakdown: repairing a worn item comes first, then the selected recipe's
		// batch count, then a weight-based scrap when a wildcard forge recipe yields no batches.
		// Repair and scrap each count as one batch. During a breakdown TotalLeftToCraft stays 0.
		if (this.breakDownType == NGuiInvGridCrafting.BreakdownType.None)
		{
			if (this.repairItemUsingTool())
			{
				this.TotalLeftToCraft = 1;
				totalTime = this.TotalLeftToCraft * this.GetModifiedRecipeTime();
				this.timeToNextCraft = this.GetModifiedRecipeTime();
			}
			else if (this.currRecipe != null)
			{
				// Wildcard forge recipes get 0 batches here, so the scrap path below takes over
				// for them.
				this.TotalLeftToCraft = ((!this.currRecipe.wildcardForgeCategory) ? this.currRecipe.RemoveRecipeFromItemStack(ItemStack.Clone(this.items), -1) : 0);
				if (this.TotalLeftToCraft <= 0 && this.breakDownItemToScrap(ref scrapCount, ref totalTime))
				{
					this.TotalLeftToCraft = 1;
					this.timeToNextCraft = this.GetModifiedRecipeTime();
					totalTime = this.timeToNextCraft;
				}
				else if (this.TotalLeftToCraft > 0)
				{
					totalTime = this.TotalLeftToCraft * this.GetModifiedRecipeTime();
					if (!this.isCrafting)
					{
						this.timeToNextCraft = this.GetModifiedRecipeTime();
					}
				}
			}
			else if (this.breakDownItemToScrap(ref scrapCount, ref totalTime))
			{
				this.TotalLeftToCraft = 1;
				this.timeToNextCraft = this.GetModifiedRecipeTime();
				totalTime = this.timeToNextCraft;
			}
		}
		// With no recipe the preview is hidden and crafting stops. Otherwise the preview shows the
		// recipe's icon tinted with its item colour, keeping each sprite's own alpha.
		if (this.currRecipe == null)
		{
			this.uiSprPreview.gameObject.SetActive(false);
			this.uiSprPreviewPercentage.fillAmount = 0f;
			this.timeToNextCraft = -1f;
			this.isCrafting = false;
		}
		else
		{
			if (!this.isCrafting)
			{
				this.uiSprPreviewPercentage.fillAmount = 0f;
			}
			this.uiSprPreview.gameObject.SetActive(true);
			this.uiSprPreviewFilled.gameObject.SetActive(true);
			this.uiSprPreview.spriteName = this.currRecipe.GetIcon();
			this.uiSprPreviewFilled.spriteName = this.uiSprPreview.spriteName;
			Color iconTint = ItemClass.GetForId(this.currRecipe.itemValueType).GetIconTint();
			this.uiSprPreview.color = new Color(iconTint.r, iconTint.g, iconTint.b, this.uiSprPreview.color.a);
			this.uiSprPreviewFilled.color = new Color(iconTint.r, iconTint.g, iconTint.b, this.uiSprPreviewFilled.color.a);
		}
		// With nothing to make, the fill, countdown and total time are set to 0. The countdown
		// becomes 0 here, not -1.
		if (this.TotalLeftToCraft <= 0)
		{
			this.uiSprPreviewPercentage.fillAmount = 0f;
			this.timeToNextCraft = 0f;
			this.TotalLeftToCraft = 0;
			totalTime = 0f;
		}
		totalTime = ((totalTime < 0f) ? 0f : totalTime);
		// Count and time labels are only rewritten while idle, because Update keeps them current
		// during crafting.
		if (!this.isCrafting)
		{
			this.uiLblCountValue.text = ((this.currRecipe == null) ? 0 : (this.TotalLeftToCraft * this.currRecipe.count)).ToString();
			this.uiLblTimeValue.text = string.Format("{0:00}:{1:00}", (int)totalTime / 60, (int)totalTime % 60);
		}
		if (this.currRecipe != null)
		{
			this.uiLblOutput.text = Localization.Get(this.currRecipe.GetName(), string.Empty);
			// isRecipeNew marks a recipe that was never crafted, so updateExp unlocks it on its
			// first craft. doesRecipeGainExp records whether craftExpGain is positive.
			if (this.uiCraftableList != null && !CraftingManager.AlreadyCraftedList.Contains(this.currRecipe.GetName()))
			{
				this.isRecipeNew = true;
			}
			else
			{
				this.isRecipeNew = false;
			}
			if (this.currRecipe.craftExpGain > 0)
			{
				this.doesRecipeGainExp = true;
			}
			else
			{
				this.doesRecipeGainExp = false;
			}
		}
		this.prevRecipe = this.currRecipe;
		// The preview background is redrawn only when the recipe differs from lastPreviewedRecipe.
		if (this.lastPreviewedRecipe != this.currRecipe)
		{
			this.updateGridBackgroundForRecipePreview(this.currRecipe);
		}
	}

	protected bool isOutputEmpty()
	{
		return this.uiInvGridCraftedItem.GetItemStack()[0].itemValue.IsEmpty();
	}

	/// <summary>
	/// _isFromList keeps the next UpdateCraftedItem from replacing this choice. Passing null only
	/// clears the recipe and countdown, because the comparison below then finds both null. A
	/// different recipe restarts the countdown, clears the fills, moves any output to the bag or
	/// quick access and stops crafting. Choosing the same recipe changes nothing else.
	/// </summary>
	public void SetSelectedRecipe(Recipe _recipe, bool _isFromList = false)
	{
		this.preventAutoRecipeSelectionOnNextUpdate = _isFromList;
		if (_recipe == null)
		{
			this.currRecipe = null;
			this.timeToNextCraft = -1f;
		}
		if (this.currRecipe != _recipe)
		{
			this.currRecipe = _recipe;
			this.prevRecipe = this.currRecipe;
			this.timeToNextCraft = this.GetModifiedRecipeTime();
			this.uiSprPreviewPercentage.fillAmount = 0f;
			this.uiSprPreviewFilled.fillAmount = 0f;
			this.putOutputInBagOrQuickAccess();
			this.isCrafting = false;
		}
	}

	/// <summary>
	/// Shows a recipe in the preview and name label without selecting it. Null is ignored.
	/// </summary>
	public void OutlineRecipe(Recipe _recipe)
	{
		if (_recipe == null)
		{
			return;
		}
		this.updateGridBackgroundForRecipePreview(_recipe);
		this.uiSprPreview.gameObject.SetActive(true);
		this.uiSprPreviewFilled.gameObject.SetActive(true);
		this.uiSprPreview.spriteName = _recipe.GetIcon();
		this.uiSprPreviewFilled.spriteName = this.uiSprPreview.spriteName;
		Color iconTint = ItemClass.GetForId(_recipe.itemValueType).GetIconTint();
		this.uiSprPreview.color = new Color(iconTint.r, iconTint.g, iconTint.b, this.uiSprPreview.color.a);
		this.uiSprPreviewFilled.color = new Color(iconTint.r, iconTint.g, iconTint.b, this.uiSprPreviewFilled.color.a);
		this.uiLblOutput.text = Localization.Get(_recipe.GetName(), string.Empty);
	}

	public void HightlightCraftedGrid()
	{
		this.uiInvGridCraftedItem.EnableBackground(0, true);
	}

	public void HightlightCraftingGrid()
	{
		this.updateGridBackgroundForRecipe(true);
	}

	/// <summary>
	/// True when the bag or the inventory reports it can take the stack. Otherwise, when
	/// _showMessage is set, a no-room tooltip names the item, using the block's localized name for
	/// block items.
	/// </summary>
	public bool canPlaceItemStackInBagOrQuickAccess(ItemStack _itemStack, bool _showMessage = false)
	{
		EntityPlayerLocal localPlayer = this.gameManager.World.GetLocalPlayer();
		if (localPlayer.bag.CanTakeItem(_itemStack) || localPlayer.inventory.CanTakeItem(_itemStack))
		{
			return true;
		}
		if (_showMessage)
		{
			string itemName = string.Empty;
			ItemClass itemClass = ItemClass.GetForId(_itemStack.itemValue.type);
			if (itemClass.IsBlock())
			{
				int type = Block.GetBlockValue(itemClass.GetItemName()).type;
				itemName = Block.list[type].GetLocalizedBlockName();
			}
			else
			{
				itemName = itemClass.GetLocalizedItemName();
			}
			this.gameManager.ShowTooltip(string.Format(Localization.Get("ttNoRoomFor", string.Empty), itemName));
		}
		return false;
	}

	/// <summary>
	/// Empties every output slot into the bag and quick-access grids and drops leftovers on the
	/// ground. It then redraws all three grids and raises the output grid's OnItemRemoved for slot
	/// 0.
	/// </summary>
	public void putOutputInBagOrQuickAccess()
	{
		ItemStack[] itemStack = this.uiInvGridCraftedItem.GetItemStack();
		for (int i = 0; i < itemStack.Length; i++)
		{
			ItemStack outputStack = itemStack[i];
			if (!outputStack.IsEmpty())
			{
				bool transferred = NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.uiBag, this.uiQuickAccess, ref outputStack, null, null);
			}
			if (!outputStack.IsEmpty())
			{
				this.dropItemStackOnGround(outputStack);
			}
		}
		this.uiInvGridCraftedItem.SetContent(itemStack, true);
		this.uiInvGridCraftedItem.UpdateContent();
		this.uiBag.UpdateContent();
		this.uiQuickAccess.UpdateContent();
		this.uiInvGridCraftedItem.OnItemRemoved(0);
	}

	/// <summary>
	/// Returns every input stack straight to the player: first the bag, then the inventory. A stack
	/// that neither accepts is dropped at the player's position. The grid is cleared afterwards.
	/// </summary>
	public void putItemsBackInBagAndQuickAccess()
	{
		if (!this.IsItemStackEmpty())
		{
			EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
			ItemStack[] itemStack = this.GetItemStack();
			foreach (ItemStack slotStack in itemStack)
			{
				ItemStack stackCopy = slotStack.Clone();
				if (!stackCopy.IsEmpty() && !localPlayer.bag.AddItem(stackCopy) && !localPlayer.inventory.AddItem(stackCopy))
				{
					GameManager.Instance.ItemDropServer(stackCopy, localPlayer.GetPosition(), new Vector3(0.5f, 0f, 0.5f), -1, 60f);
				}
			}
			this.ClearItemStack();
			this.UpdateContent();
		}
	}

	/// <summary>
	/// Places one stack into the bag and quick-access grids, drops whatever is left, and redraws
	/// both grids.
	/// </summary>
	protected void putItemStackInBagOrQuickAccess(ItemStack item)
	{
		if (!item.IsEmpty())
		{
			bool transferred = NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.uiBag, this.uiQuickAccess, ref item, null, null);
		}
		if (!item.IsEmpty())
		{
			this.dropItemStackOnGround(item);
		}
		this.uiBag.UpdateContent();
		this.uiQuickAccess.UpdateContent();
	}

	protected void updateGridBackgroundForRecipe(bool _bForgeHightlightAll)
	{
	}

	protected void updateGridBackgroundForRecipePreview(Recipe _recipeToPreview)
	{
	}

	/// <summary>
	/// Searches only the bag and quick-access grids, not the crafting grid, for any stack of the
	/// given type.
	/// </summary>
	public bool PlayerHasIngredient(int _itemType)
	{
		foreach (ItemStack itemStack in this.uiBag.GetItemStack())
		{
			if (itemStack.itemValue.type == _itemType)
			{
				return true;
			}
		}
		foreach (ItemStack itemStack in this.uiQuickAccess.GetItemStack())
		{
			if (itemStack.itemValue.type == _itemType)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsOutputItemPlacedByUser()
	{
		// False when no output grid has been resolved.
		return this.uiInvGridCraftedItem != null && this.uiInvGridCraftedItem.IsItemPlacedByUser();
	}

	/// <summary>
	/// Handles the output slot being emptied. If the user had placed that item, the grid holds
	/// contents generated from it, so the grid is emptied, the recipe cleared, and the timers,
	/// count and name reset. Any breakdown ends in either case.
	/// </summary>
	public void OnOutputItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
	{
		if (_invGrid == this.uiInvGridCraftedItem)
		{
			Manager.BroadcastPlay("ForgeOutputItemRemoved");
			if (this.uiInvGridCraftedItem.IsItemPlacedByUser())
			{
				for (int i = 0; i < this.items.Length; i++)
				{
					this.items[i] = ItemStack.Empty.Clone();
				}
				this.SetContent(this.items, true);
				this.currRecipe = null;
				this.resetCurrentRecipe();
				this.resetTimers();
				this.resetOutputCount();
				this.setRecipeName();
			}
			this.breakDownType = NGuiInvGridCrafting.BreakdownType.None;
			if (this.uiInvGridCraftedItem.IsItemPlacedByUser())
			{
				this.ClearItemStack();
			}
		}
	}

	/// <summary>
	/// Runs when an item lands in the output slot. A weapon with parts is taken apart into the grid
	/// (Part mode). Otherwise its first scrap recipe is outlined and that recipe's ingredients are
	/// added to the grid for the stack's count (Recipe mode). The mode becomes Recipe even when no
	/// scrap recipe exists.
	/// </summary>
	public void OnOutputItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
	{
		if (_invGrid == this.uiInvGridCraftedItem)
		{
			Recipe firstWeaponPartRecipe = CraftingManager.GetFirstWeaponPartRecipe(_itemStack.itemValue);
			if (this.breakDownPartBasedItem(firstWeaponPartRecipe))
			{
				Manager.BroadcastPlay("ForgeOutputItemAdded");
				this.OutlineRecipe(firstWeaponPartRecipe);
				this.breakDownType = NGuiInvGridCrafting.BreakdownType.Part;
			}
			else
			{
				firstWeaponPartRecipe = CraftingManager.GetFirstScrapableRecipe(_itemStack.itemValue);
				if (firstWeaponPartRecipe != null)
				{
					this.OutlineRecipe(firstWeaponPartRecipe);
					new CraftingGrid(this.items, this.col, this.row).Add(firstWeaponPartRecipe, _itemStack.count);
					this.SetContent(this.items);
					Manager.BroadcastPlay("ForgeOutputItemAdded");
				}
				this.breakDownType = NGuiInvGridCrafting.BreakdownType.Recipe;
			}
		}
	}

	/// <summary>
	/// Replaces a wildcard forge recipe with a stub that turns the grid's items into its output
	/// type by weight. Each stack adds count × its weight / output weight units, using the item
	/// weight or else the block weight: 10 items of weight 5 into an output of weight 2 add 25. Any
	/// weightless input leaves currRecipe null and returns false.
	/// </summary>
	protected bool breakDownItemToScrap(ref float leftToCraft, ref float totalTimeLeft)
	{
		if (this.currRecipe == null || !this.currRecipe.wildcardForgeCategory)
		{
			return false;
		}
		CraftingGrid craftingGrid = new CraftingGrid(this.items, this.col, this.row);
		ItemValue itemValue = new ItemValue(this.currRecipe.itemValueType, false);
		// Read before currRecipe is replaced, while it still gives the original recipe's time.
		// Each whole unit takes 20% of it, so 25 units of a 10 s recipe take 50 s.
		float timePerUnit = this.GetModifiedRecipeTime() * 0.2f;
		bool hasWeightlessItem = false;
		this.currRecipe = this.createRecipeStub(0, false, string.Empty, 0, false);
		this.currRecipe.itemValueType = itemValue.type;
		for (int i = 0; i < this.items.Length; i++)
		{
			if (!this.items[i].IsEmpty())
			{
				if (ItemClass.GetForId(this.items[i].itemValue.type).GetWeight() != 0)
				{
					leftToCraft += (float)this.items[i].count * ((float)ItemClass.GetForId(this.items[i].itemValue.type).GetWeight() / (float)ItemClass.GetForId(itemValue.type).GetWeight());
					this.currRecipe.AddIngredient(this.items[i].itemValue.Clone(), this.items[i].count);
				}
				else if (Block.list[this.items[i].itemValue.ToBlockValue().type].GetWeight() > 0)
				{
					leftToCraft += (float)this.items[i].count * ((float)Block.list[this.items[i].itemValue.ToBlockValue().type].GetWeight() / (float)ItemClass.GetForId(itemValue.type).GetWeight());
					this.currRecipe.AddIngredient(this.items[i].itemValue.Clone(), this.items[i].count);
				}
				else
				{
					hasWeightlessItem = true;
				}
			}
		}
		// Both ref values are added to, not overwritten, so callers pass them in at 0. The stub
		// holds all units as one batch, with count and craftingTime truncated to whole numbers.
		// GetModifiedRecipeTime later applies the CraftTimer stat to this stub time as well.
		if (!hasWeightlessItem)
		{
			totalTimeLeft += (int)leftToCraft * timePerUnit;
			this.currRecipe.count = (int)leftToCraft;
			this.currRecipe.craftingTime = (int)totalTimeLeft;
			return true;
		}
		this.currRecipe = null;
		return false;
	}

	/// <summary>
	/// Takes apart the item in the output slot when baseItemRecipe's output has parts. The ammo
	/// count in its Meta is emptied: a single-magazine weapon returns one magazine item only when
	/// it was full, and other weapons return the rounds as a stack. The unloaded item goes back
	/// into the output slot. Each non-null part, then each attachment, fills one grid slot from
	/// slot 0 upward. The item's first action must be a ranged attack.
	/// </summary>
	protected bool breakDownPartBasedItem(Recipe baseItemRecipe)
	{
		if (baseItemRecipe == null || !ItemClass.list[baseItemRecipe.itemValueType].HasParts)
		{
			return false;
		}
		ItemValue itemValue = this.uiInvGridCraftedItem.GetItemStack()[0].itemValue.Clone();
		this.uiInvGridCraftedItem.ClearItemStack();
		int ammoCount = itemValue.Meta;
		itemValue.Meta = 0;
		ItemValue ammoItemValue = ItemClass.GetItem((ItemClass.list[itemValue.type].Actions[0] as ItemActionAttack).MagazineItemNames[itemValue.SelectedAmmoTypeIndex]).Clone();
		ItemStack itemStack = new ItemStack(ammoItemValue, ammoCount);
		ItemActionRanged itemActionRanged = ItemClass.list[itemValue.type].Actions[0] as ItemActionRanged;
		if (itemActionRanged.IsSingleMagazineUsage() && ammoCount == itemActionRanged.BulletsPerMagazine)
		{
			this.putItemStackInBagOrQuickAccess(new ItemStack(ammoItemValue, 1));
		}
		else if (!itemActionRanged.IsSingleMagazineUsage())
		{
			this.putItemStackInBagOrQuickAccess(itemStack);
		}
		this.uiInvGridCraftedItem.SetContent(new ItemStack[]
		{
			new ItemStack(itemValue, 1)
		});
		this.uiInvGridCraftedItem.UpdateContent();
		int slotIdx = 0;
		for (int i = 0; i < itemValue.Parts.Length; i++)
		{
			if (itemValue.Parts[i] != null)
			{
				this.items[slotIdx] = new ItemStack(itemValue.Parts[i].Clone(), 1);
				slotIdx++;
			}
		}
		for (int j = 0; j < itemValue.Attachments.Length; j++)
		{
			if (itemValue.Attachments[j] != null)
			{
				this.items[slotIdx] = new ItemStack(itemValue.Attachments[j].Clone(), 1);
				slotIdx++;
			}
		}
		this.SetContent(this.items);
		return true;
	}

	/// <summary>
	/// Sets up a repair when the grid holds a worn item (UseTimes not 0) that lists repair tools,
	/// together with at least one of those tools. The worn item is kept in craftedItemValue, and
	/// currRecipe becomes a one-item stub whose ingredients are the item itself and the tools
	/// spent. Otherwise craftedItemValue is reset and false is returned.
	/// </summary>
	protected bool repairItemUsingTool()
	{
		this.craftedItemValue = ItemValue.None.Clone();
		bool hasRepairableItem = false;
		bool hasRepairTool = false;
		int repairedAmount = 0;
		// Only the first worn, repairable stack in the grid is used.
		for (int i = 0; i < this.items.Length; i++)
		{
			ItemStack itemStack = this.items[i];
			if (!itemStack.IsEmpty() && ItemClass.GetForId(itemStack.itemValue.type).RepairTools != null && ItemClass.GetForId(itemStack.itemValue.type).RepairTools.Length > 0 && itemStack.itemValue.UseTimes != 0)
			{
				this.craftedItemValue = itemStack.itemValue.Clone();
				hasRepairableItem = true;
				break;
			}
		}
		if (!hasRepairableItem)
		{
			return false;
		}
		int toolIdx = 0;
		while (toolIdx < ItemClass.GetForId(this.craftedItemValue.type).RepairTools.Length && !hasRepairTool)
		{
			for (int j = 0; j < this.items.Length; j++)
			{
				ItemStack toolStack = this.items[j].Clone();
				if (!toolStack.IsEmpty() && ItemClass.GetForId(this.craftedItemValue.type).RepairTools[toolIdx].Equals(ItemClass.GetForId(toolStack.itemValue.type).Name))
				{
					hasRepairTool = true;
					break;
				}
			}
			toolIdx++;
		}
		if (!hasRepairTool)
		{
			this.craftedItemValue = ItemValue.None.Clone();
			return false;
		}
		this.currRecipe = this.createRepairRecipeStub();
		// The wear to remove is the item's UseTimes, or for part-based items the highest UseTimes
		// among its parts.
		int useTimesToRepair = this.craftedItemValue.UseTimes;
		int maxPartUseTimes = 0;
		if (ItemClass.list[this.craftedItemValue.type].HasParts)
		{
			for (int k = 0; k < this.craftedItemValue.Parts.Length; k++)
			{
				if (this.craftedItemValue.Parts[k] != null && maxPartUseTimes < this.craftedItemValue.Parts[k].UseTimes)
				{
					maxPartUseTimes = this.craftedItemValue.Parts[k].UseTimes;
				}
			}
			useTimesToRepair = maxPartUseTimes;
		}
		for (int l = 0; l < this.items.Length; l++)
		{
			if (!this.items[l].IsEmpty())
			{
				ItemStack slotStack = this.items[l];
				if (slotStack.itemValue.type == this.craftedItemValue.type)
				{
					this.currRecipe.AddIngredient(this.items[l].itemValue.Clone(), this.items[l].count);
				}
				else if (ItemClass.GetForId(slotStack.itemValue.type).RepairAmount != null && ItemClass.GetForId(slotStack.itemValue.type).RepairAmount.Value > 0)
				{
					for (int m = 0; m < ItemClass.GetForId(this.craftedItemValue.type).RepairTools.Length; m++)
					{
						if (ItemClass.GetItem(ItemClass.GetForId(this.craftedItemValue.type).RepairTools[m].Value).type == slotStack.itemValue.type)
						{
							// Tool units are spent one at a time until the repair covers the wear,
							// each adding its RepairAmount and RepairTime to the stub. Wear of 250
							// at 100 per tool spends 3 of a stack of 5 and repairs 300.
							int toolsUsed = 0;
							for (int n = 0; n < slotStack.count; n++)
							{
								if (useTimesToRepair > repairedAmount)
								{
									repairedAmount += ItemClass.GetForId(slotStack.itemValue.type).RepairAmount.Value;
									this.currRecipe.craftingTime += ItemClass.GetForId(slotStack.itemValue.type).RepairTime.Value;
									toolsUsed++;
								}
							}
							this.currRecipe.AddIngredient(this.items[l].itemValue.Clone(), toolsUsed);
						}
					}
				}
			}
		}
		// The repaired amount is taken off the item's UseTimes, or in full off each worn part's
		// UseTimes, clamped to 0…MaxUseTimes. setOutputItem hands the result out when the craft
		// completes, with craftExpGain fixed at 1.
		if (!this.craftedItemValue.Equals(ItemValue.None))
		{
			this.currRecipe.itemValueType = this.craftedItemValue.type;
			this.currRecipe.craftExpGain = 1;
			if (ItemClass.list[this.craftedItemValue.type].HasParts)
			{
				for (int partIdx = 0; partIdx < this.craftedItemValue.Parts.Length; partIdx++)
				{
					if (this.craftedItemValue.Parts[partIdx] != null && this.craftedItemValue.Parts[partIdx].UseTimes > 0)
					{
						this.craftedItemValue.Parts[partIdx].UseTimes = Mathf.Clamp(this.craftedItemValue.Parts[partIdx].UseTimes - repairedAmount, 0, this.craftedItemValue.Parts[partIdx].MaxUseTimes);
					}
				}
			}
			else
			{
				this.craftedItemValue.UseTimes = Mathf.Clamp(this.craftedItemValue.UseTimes - repairedAmount, 0, this.craftedItemValue.MaxUseTimes);
			}
			return true;
		}
		this.craftedItemValue = ItemValue.None.Clone();
		this.currRecipe = null;
		return false;
	}

	/// <summary>
	/// Drops into the grid are refused during a Recipe breakdown, whose grid contents come from the
	/// output item.
	/// </summary>
	public override bool IsDropEnabled()
	{
		if (!base.IsDropEnabled())
		{
			return false;
		}
		if (this.uiInvGridCraftedItem == null)
		{
			return true;
		}
		if (this.breakDownType == NGuiInvGridCrafting.BreakdownType.Recipe)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Drops a copy at the player's position, tagged with the local player's id. It then clears the
	/// given stack, so callers see it empty afterwards.
	/// </summary>
	protected void dropItemStackOnGround(ItemStack _itemStack)
	{
		this.gameManager.ItemDropServer(_itemStack.Clone(), this.gameManager.World.GetLocalPlayer().GetPosition(), new Vector3(0.5f, 0f, 0.5f), this.gameManager.World.GetLocalPlayer().belongsPlayerId, 60f);
		Manager.BroadcastPlay("dropObj");
		_itemStack.Clear();
	}

	/// <summary>
	/// Craft clicks are accepted at most once per 0.1 s of real time.
	/// </summary>
	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t.Equals(this.btnCraft) && Time.realtimeSinceStartup > this.lastCraftClickTime)
		{
			this.StartCrafting();
			this.lastCraftClickTime = Time.realtimeSinceStartup + 0.1f;
		}
	}

	public bool IsCrafting()
	{
		return this.isCrafting;
	}

	/// <summary>
	/// Starts the selected recipe unless crafting is already running. Instant recipes must fit all
	/// their output at once; timed recipes only one batch. If there is no room, a tooltip is shown
	/// and crafting stays off. Then the recipe is outlined, unused grid items are moved out, and
	/// the tick baseline is set to now for Update.
	/// </summary>
	public void StartCrafting()
	{
		if (this.currRecipe == null || this.isCrafting)
		{
			return;
		}
		// The instant check simulates placement. Each stackable slot absorbs stackSize − count and
		// each empty slot a full stack, first across the bag, then across the first seven
		// inventory slots. Needing 150 with stacks of 64 and one bag stack of 40: 150 − 24 = 126,
		// an empty slot leaves 62, and another takes the rest.
		if (this.GetModifiedRecipeTime() == 0f)
		{
			EntityPlayerLocal localPlayer = this.gameManager.World.GetLocalPlayer();
			int itemsToPlace = this.TotalLeftToCraft * this.currRecipe.count;
			int stackSize = ItemClass.GetForId(this.currRecipe.itemValueType).Stacknumber.Value;
			ItemStack[] slots = localPlayer.bag.GetSlots();
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i] != null && !slots[i].IsEmpty() && slots[i].CanStackWith(new ItemStack(new ItemValue(this.currRecipe.itemValueType, false), 1)))
				{
					int room = stackSize - slots[i].count;
					itemsToPlace -= ((itemsToPlace >= room) ? room : itemsToPlace);
				}
				else if (slots[i] == null || slots[i].IsEmpty())
				{
					itemsToPlace -= ((itemsToPlace <= stackSize) ? itemsToPlace : stackSize);
				}
				if (itemsToPlace == 0)
				{
					break;
				}
			}
			if (itemsToPlace > 0)
			{
				for (int j = 0; j < 7; j++)
				{
					ItemStack item = localPlayer.inventory.GetItem(j);
					if (item != null && !item.IsEmpty() && item.CanStackWith(new ItemStack(new ItemValue(this.currRecipe.itemValueType, false), 1)))
					{
						int room = stackSize - item.count;
						itemsToPlace -= ((itemsToPlace >= room) ? room : itemsToPlace);
					}
					else if (item == null || item.IsEmpty())
					{
						itemsToPlace -= ((itemsToPlace <= stackSize) ? itemsToPlace : stackSize);
					}
					if (itemsToPlace == 0)
					{
						break;
					}
				}
			}
			if (itemsToPlace > 0)
			{
				this.gameManager.ShowTooltip(string.Format(Localization.Get("ttNoRoomFor", string.Empty), ItemClass.GetForId(this.currRecipe.itemValueType).Name));
				this.isCrafting = false;
				return;
			}
		}
		else if (!this.canPlaceItemStackInBagOrQuickAccess(new ItemStack(new ItemValue(this.currRecipe.itemValueType, false), this.currRecipe.count), true))
		{
			this.isCrafting = false;
			return;
		}
		this.OutlineRecipe(this.currRecipe);
		this.ClearBadItems();
		if (!this.isCrafting)
		{
			Manager.BroadcastPlay("UIForgeCraft");
		}
		this.isCrafting = true;
		this.worldTickTimer = GameTimer.Instance.ticks;
	}

	/// <summary>
	/// Empties the grid, clears the selected recipe, and returns any output item to the bag or
	/// quick access.
	/// </summary>
	public void ClearCraftingGridRecipe()
	{
		this.ClearItemStack();
		this.SetSelectedRecipe(null, false);
		this.updateGridBackgroundForRecipe(false);
		if (!this.uiInvGridCraftedItem.IsItemStackEmpty())
		{
			this.putOutputInBagOrQuickAccess();
		}
	}

	/// <summary>
	/// A repair stub yields one item, with no forge category, crafting area or tool.
	/// </summary>
	protected Recipe createRepairRecipeStub()
	{
		return this.createRecipeStub(1, false, string.Empty, 0, false);
	}

	/// <summary>
	/// Builds a bare Recipe with no ingredients or output type; callers add those.
	/// </summary>
	protected Recipe createRecipeStub(int _count, bool _forgeCategory, string _craftingArea, int _craftingToolType, bool _scrappable)
	{
		return new Recipe
		{
			scrapable = _scrappable,
			count = _count,
			wildcardForgeCategory = _forgeCategory,
			craftingArea = _craftingArea,
			craftingToolType = _craftingToolType
		};
	}

	/// <summary>
	/// Listener callbacks from the output grid, passed on to the output handlers, which ignore any
	/// other grid.
	/// </summary>
	public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
	{
		this.OnOutputItemRemoved(_invGrid, _idx, _itemStack);
	}

	public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
	{
		this.OnOutputItemAdded(_invGrid, _idx, _itemStack);
	}

	public override bool CanSplitStack()
	{
		// Stack splitting is allowed only outside a breakdown.
		return this.breakDownType == NGuiInvGridCrafting.BreakdownType.None;
	}

	/// <summary>
	/// Snapshot of the window's state. savedWorldTick records the current tick, so SetCraftingData
	/// can keep the gap since the last countdown step.
	/// </summary>
	public CraftingData GetCraftingData()
	{
		return new CraftingData
		{
			items = this.items,
			outputItems = this.uiInvGridCraftedItem.GetItemStack(),
			currentRecipeToCraft = this.currRecipe,
			currentRecipeTimer = this.timeToNextCraft,
			totalLeftToCraft = this.TotalLeftToCraft,
			lastWorldTick = this.worldTickTimer,
			savedWorldTick = GameTimer.Instance.ticks,
			isCrafting = this.isCrafting,
			lastRecipeToCraft = this.prevRecipe,
			repairedItem = this.craftedItemValue,
			breakDownType = this.breakDownType,
			isItemPlacedByUser = this.uiInvGridCraftedItem.IsItemPlacedByUser()
		};
	}

	/// <summary>
	/// Restores a snapshot. The tick baseline is rebased so the same number of ticks is pending as
	/// at save time: last 1000, saved 1100 and now 5000 give 4900, and Update then applies those
	/// 100 ticks, about 5 seconds, in one step. Items are assigned without a grid redraw.
	/// </summary>
	public void SetCraftingData(CraftingData _cd)
	{
		this.items = _cd.items;
		this.uiInvGridCraftedItem.SetContentNoUiUpdate(_cd.outputItems);
		this.currRecipe = _cd.currentRecipeToCraft;
		this.timeToNextCraft = _cd.currentRecipeTimer;
		this.TotalLeftToCraft = _cd.totalLeftToCraft;
		this.worldTickTimer = GameTimer.Instance.ticks - (_cd.savedWorldTick - _cd.lastWorldTick);
		this.isCrafting = _cd.isCrafting;
		this.prevRecipe = _cd.lastRecipeToCraft;
		this.craftedItemValue = _cd.repairedItem;
		this.breakDownType = _cd.breakDownType;
		this.uiInvGridCraftedItem.SetIsItemPlacedByUser(_cd.isItemPlacedByUser);
	}

	/// <summary>
	/// Entering a new world drops the current, previous and last previewed recipes and empties the
	/// name label.
	/// </summary>
	private void onWorldChanged(World _world)
	{
		this.currRecipe = null;
		this.prevRecipe = null;
		this.lastPreviewedRecipe = null;
		this.setRecipeName();
	}

	/// <summary>
	/// Set by Initialize to the grid that was initialized last.
	/// </summary>
	public static NGuiInvGridCrafting Instance;

	/// <summary>
	/// Scene objects that Initialize resolves into components. RecipeList is needed there; the
	/// others are checked before use.
	/// </summary>
	public Transform CraftedGrid;

	public Transform RecipeList;

	public Transform btnCraft;

	public Transform sprPreview;

	public Transform sprPreviewFilled;

	public Transform sprPreviewPercentage;

	public Transform lblTimeValue;

	public Transform lblCountValue;

	public Transform lblOutput;

	/// <summary>
	/// Output grid, replaced by Initialize when CraftedGrid is set.
	/// </summary>
	public NGuiInvGridCrafted uiInvGridCraftedItem;

	/// <summary>
	/// Bag and quick-access grids, taken from the recipe list's InvGridBag and InvGridQuickAccess.
	/// </summary>
	public NGuiInvGrid uiBag;

	public NGuiInvGrid uiQuickAccess;

	private UISprite uiSprPreview;

	private UISprite uiSprPreviewFilled;

	private UISprite uiSprPreviewPercentage;

	private UILabel uiLblCountValue;

	private UILabel uiLblTimeValue;

	private UILabel uiLblOutput;

	private NGuiListCraftableItems uiCraftableList;

	private GameManager gameManager;

	/// <summary>
	/// True from StartCrafting until the last batch is delivered or crafting is stopped or reset.
	/// </summary>
	private bool isCrafting;

	/// <summary>
	/// Game tick of the last countdown step. A value of 0 counts as unset in checkIsOutputValid.
	/// </summary>
	private ulong worldTickTimer;

	/// <summary>
	/// Batches still to craft, not items; the labels multiply it by currRecipe.count.
	/// </summary>
	private int TotalLeftToCraft;

	/// <summary>
	/// Seconds until the next batch. -1 means no timer. It can drop below 0 when time overshoots,
	/// and setOutputItem turns that into extra batches.
	/// </summary>
	private float timeToNextCraft;

	/// <summary>
	/// Selected recipe, which may be a repair or scrap stub built in this class.
	/// </summary>
	private Recipe currRecipe;

	private Recipe prevRecipe;

	/// <summary>
	/// Repaired item waiting for setOutputItem; ItemValue.None when no repair is set up.
	/// </summary>
	private ItemValue craftedItemValue;

	private NGuiInvGridCrafting.BreakdownType breakDownType;

	/// <summary>
	/// Compared in UpdateCraftedItem to decide whether the preview background is redrawn.
	/// </summary>
	private Recipe lastPreviewedRecipe;

	private bool isRecipeNew;

	private bool doesRecipeGainExp;

	/// <summary>
	/// One-shot request from SetSelectedRecipe to keep the current recipe on the next
	/// UpdateCraftedItem.
	/// </summary>
	private bool preventAutoRecipeSelectionOnNextUpdate;

	/// <summary>
	/// Real time before which further craft clicks are ignored.
	/// </summary>
	private float lastCraftClickTime;

	public enum UpdateCraftedItemReason
	{
		None,
		CraftingAdded,
		CraftingRemoved,
		CraftedRemoved
	}

	/// <summary>
	/// None is normal crafting. Part means an output item was taken apart into its parts and
	/// attachments in the grid. Recipe means the grid holds the scrap recipe ingredients for the
	/// output item.
	/// </summary>
	public enum BreakdownType
	{
		None,
		Part,
		Recipe
	}
}
