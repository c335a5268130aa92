/*
 * Drives one of four campfire inventory grids (fuel, input, utensil or output, chosen by GridType)
 * against a shared TileEntityCampfire. Edits made in the grid go out through OnItemAdded and
 * OnItemRemoved into syncUIToTE. Changes on the tile entity come back through OnTileEntityChanged
 * into syncTEToUI, and the bWaitingForServerResponse flag stops the two from echoing each other.
 * Each frame, Update redraws only this grid's part of the panel: the fuel time and bar, the recipe
 * preview, the utensil slot layout, or the cooking progress, count and time left. Many methods
 * read te without a null check, so it has to be set with SetTileEntityCampfire before they run.
 */
using Audio;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiInvGridCampfire : NGuiInvGrid, ITileEntityChangedListener, INGuiButtonOnClick
{
	/// <summary>
	/// Finds the sibling widgets by name under the parent transform; which ones are looked up
	/// depends on GridType, so fields such as lblInfoFuel or cookingToolTitle stay null for the
	/// other grid types.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		IsExchangeable = false;
		cookableItems = base.transform.parent.FindChild("CookableItems").GetComponent<NGuiListCookableItems>();
		gm = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		currentByUtensilSet = false;
		Transform parent = base.transform.parent;
		btnCook = parent.Find("Cook");
		if (btnCook != null)
		{
			// Routes the Cook button's clicks to NGuiButtonOnClick on this grid.
			btnCook.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		if (GridType == EnumCampfireGridType.Fuel)
		{
			lblInfoFuel = parent.Find("InfoFuelCount");
			lblInfoFuel.gameObject.SetActive(false);
			spFuelProgressBar = parent.Find("FuelProgressBar");
			txtLblInfoFuel = parent.Find("InfoFuelLabel").GetComponent<UILabel>();
			spFuelProgress = parent.Find("FuelProgress").GetComponent<UISprite>();
			spFuelProgress.gameObject.SetActive(false);
		}
		else if (GridType == EnumCampfireGridType.Input)
		{
			lblInputName = parent.Find("InputName").GetComponent<UILabel>();
		}
		else if (GridType == EnumCampfireGridType.Utensil)
		{
			cookingToolTitle = parent.Find("CookingToolName").GetComponent<UILabel>();
		}
		processedName = parent.Find("ProcessedName").GetComponent<UILabel>();
		processedIcon = parent.Find("ProcessedIcon").GetComponent<UISprite>();
		spinningIcon = parent.Find("SpinningIcon").GetComponent<UISprite>();
		progressIcon = parent.Find("ProgressIcon").GetComponent<UISprite>();
		// lblCountValue and lblTimeValue are assigned on the component; the output branch of
		// Update writes to the labels taken from them here.
		if (lblCountValue)
		{
			processedCount = lblCountValue.GetComponent<UILabel>();
		}
		if (lblTimeValue)
		{
			processedTime = lblTimeValue.GetComponent<UILabel>();
		}
		// The bag and quick-access grids receive output and ingredients when they are handed back
		// to the player.
		if (cookableItems.InvGridBag != null)
		{
			invGridBag = cookableItems.InvGridBag.GetComponent<NGuiInvGrid>();
		}
		if (cookableItems.InvGridQuickAccess != null)
		{
			invGridQuickAccess = cookableItems.InvGridQuickAccess.GetComponent<NGuiInvGrid>();
		}
	}

	/// <summary>
	/// Pulls the tile entity's state in with no sound flags, then restores the display for this
	/// grid type: the output preview and progress, a hidden fuel label, a recipe worked out from
	/// the input when nothing is cooking, and a utensil layout left for Update to redo.
	/// </summary>
	protected void OnEnable()
	{
		syncTEToUI(0);
		if (GridType == EnumCampfireGridType.Output)
		{
			this.updateOutputPreview(this.items[0].itemValue.type);
			if (te.GetCurrentRecipe() != null && te.GetCurrentRecipe().craftingTime > 0f)
			{
				// With craftingTime 12 and 3 seconds left, the spinner starts at 1 - 3/12 = 0.75
				// full.
				this.spinningIcon.fillAmount = 1f - te.GetCookingTimeLeft() / te.GetCurrentRecipe().craftingTime;
			}
		}
		if (GridType == EnumCampfireGridType.Fuel)
		{
			this.lblInfoFuel.gameObject.SetActive(false);
		}
		if (GridType == EnumCampfireGridType.Input && !te.isCooking && te.GetCurrentRecipe() == null)
		{
			SetSelectedRecipe(this.GetRecipeFromInputGrid());
		}
		if (GridType == EnumCampfireGridType.Utensil)
		{
			currentByUtensilSet = false;
		}
	}

	protected void HighlightInput(int _count)
	{
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t.Equals(btnCook))
		{
			Cook();
		}
	}

	public override bool IsRMBPickupSingleItem()
	{
		return true;
	}

	/// <summary>
	/// Input slots may hold stacks above the normal limit, which matches the unlimited merge in
	/// AddItemStackNoUpdate.
	/// </summary>
	public override bool IgnoreStackLimits()
	{
		return GridType == EnumCampfireGridType.Input;
	}

	/// <summary>
	/// Takes the child named Grid of the given campfire grid; syncCookingGrid lays out its slots
	/// for the chosen utensil.
	/// </summary>
	public void SetInputGrid(NGuiInvGridCampfire _grid)
	{
		cookingGrid = _grid.transform.FindChild("Grid").GetComponent<UIGrid>();
	}

	public override bool IsDragEnabled()
	{
		// Dragging is blocked while the tile entity waits for a server response.
		return this.te != null && !this.te.bWaitingForServerResponse;
	}

	public override bool IsDropEnabled()
	{
		if (!base.IsDropEnabled())
		{
			return false;
		}
		if (this.te == null || this.te.bWaitingForServerResponse)
		{
			return false;
		}
		if (NGuiDragAndDropItemRoot.item == null)
		{
			return false;
		}
		bool result = false;
		// Output grids fall through with result false, so nothing can be dropped into them; fuel
		// needs a positive fuel value, and the utensil slot takes only crafting tools.
		switch (GridType)
		{
		case EnumCampfireGridType.Fuel:
			result = (ItemClass.GetFuelValue(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue) > 0);
			break;
		case EnumCampfireGridType.Input:
			result = true;
			break;
		case EnumCampfireGridType.Utensil:
		{
			ItemValue itemValue = NGuiDragAndDropItemRoot.item.GetItemStack().itemValue;
			ItemClass itemClass = ItemClass.GetForId(itemValue.type);
			if (itemClass.bCraftingTool)
			{
				result = true;
			}
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Runs each frame and updates only the part of the panel that belongs to this GridType.
	/// </summary>
	protected void Update()
	{
		if (te == null)
		{
			return;
		}
		switch (GridType)
		{
		case EnumCampfireGridType.Fuel:
		{
			// Fuel is shown as minutes and seconds of burning plus stored fuel, so 125 gives 2 and
			// "05".
			int totalFuel = te.GetFuelLeft(GameTimer.Instance.ticks) + te.GetFuelInStorage();
			txtLblInfoFuel.text = string.Format(Localization.Get("lblCampfireFuelCount", string.Empty), totalFuel / 60, (totalFuel % 60).ToString("00"));
			int fuelLeft = te.GetFuelLeft(GameTimer.Instance.ticks);
			if (totalFuel <= 0)
			{
				spFuelProgress.fillAmount = 0f;
				spFuelProgress.color = new Color(0f, 0f, 0f, 1f);
				lblInfoFuel.gameObject.SetActive(false);
			}
			else
			{
				// The bar eases toward fuelLeft / fuelMax at a rate scaled by frame time, and its
				// grey shade equals the fill, so an emptier bar is darker.
				spFuelProgress.fillAmount = Mathf.Lerp(spFuelProgress.fillAmount, (float)te.GetFuelLeft(GameTimer.Instance.ticks) / fuelMax, Time.deltaTime);
				spFuelProgress.color = new Color(spFuelProgress.fillAmount, spFuelProgress.fillAmount, spFuelProgress.fillAmount, 0.65f);
				lblInfoFuel.gameObject.SetActive(true);
			}
			break;
		}
		case EnumCampfireGridType.Input:
		{
			Recipe currentRecipe = te.GetCurrentRecipe();
			// Keeps the preview and the cookable list in step with the current recipe whenever the
			// campfire is idle or its input has run out.
			if (currentRecipe != null && (!te.isCooking || this.te.IsInputEmpty()))
			{
				this.updateOutputPreview(currentRecipe.itemValueType);
				this.TEpercentCrafting += currentRecipe.craftingTime;
				if (!CraftingManager.AlreadyCraftedList.Contains(currentRecipe.GetName()))
				{
					this.cookableItems.AddRecipe(currentRecipe);
				}
			}
			break;
		}
		case EnumCampfireGridType.Utensil:
			// Lays out the cooking grid once per enable; OnEnable clears the flag, so the next
			// frame lays it out again.
			if (!currentByUtensilSet)
			{
				if (this.items.Length > 0)
				{
					this.syncCookingGrid(this.items[0]);
				}
				else
				{
					this.syncCookingGrid(ItemStack.Empty.Clone());
				}
				currentByUtensilSet = true;
			}
			break;
		case EnumCampfireGridType.Output:
		{
			float cookingTimeLeft = te.GetCookingTimeLeft();
			Recipe recipe = te.GetCurrentRecipe();
			if (recipe != null)
			{
				this.updateOutputPreview(recipe.itemValueType);
			}
			else
			{
				// With no recipe, the campfire is marked as not cooking.
				te.isCooking = false;
			}
			if (recipe != null)
			{
				this.updateOutputPreview(recipe.itemValueType);
				// progress is the finished fraction of the current batch, so 3 seconds left of 12
				// gives 0.75.
				float progress = cookingTimeLeft / recipe.craftingTime;
				progress = 1f - progress;
				if (te.isCooking)
				{
					// The spinner eases toward progress at half frame-time speed; if it is already
					// past progress, as when a new batch restarts the timer, it snaps back to
					// zero.
					if (this.spinningIcon.fillAmount <= progress)
					{
						this.spinningIcon.fillAmount = Mathf.Lerp(this.spinningIcon.fillAmount, progress, Time.deltaTime * 0.5f);
					}
					else
					{
						this.spinningIcon.fillAmount = 0f;
					}
					this.progressIcon.fillAmount = this.spinningIcon.fillAmount;
					// The result of RemoveRecipeFromItemStack on ItemStack.Clone of the input is
					// used as the batch count. With 3 batches, craftingTime 10 and count 2, the
					// panel shows 6 items and 30 seconds, minus the finished part of the running
					// batch.
					float outputCount = recipe.RemoveRecipeFromItemStack(ItemStack.Clone(te.GetInput()), 1000);
					float secondsLeft = outputCount * recipe.craftingTime;
					outputCount *= recipe.count;
					secondsLeft -= this.spinningIcon.fillAmount * recipe.craftingTime;
					if (secondsLeft < 0f)
					{
						secondsLeft = 0f;
					}
					this.processedCount.text = outputCount.ToString();
					// Formats seconds as m:ss, adding a leading zero below 10 seconds, so 125
					// seconds reads 2:05.
					this.processedTime.text = string.Format("{0}:{1}{2}", (int)secondsLeft / 60, (((int)secondsLeft % 60) >= 10) ? string.Empty : "0", (int)secondsLeft % 60);
				}
				else
				{
					// When idle, the full time for all batches is shown, with nothing subtracted.
					float outputCount = recipe.RemoveRecipeFromItemStack(ItemStack.Clone(te.GetInput()), 1000);
					float secondsLeft = outputCount * recipe.craftingTime;
					outputCount *= recipe.count;
					this.processedCount.text = outputCount.ToString();
					this.processedTime.text = string.Format("{0}:{1}{2}", (int)secondsLeft / 60, (((int)secondsLeft % 60) >= 10) ? string.Empty : "0", (int)secondsLeft % 60);
				}
			}
			else
			{
				this.updateOutputPreview(0);
				this.progressIcon.fillAmount = 0f;
				this.spinningIcon.fillAmount = 0f;
				this.processedCount.text = "0";
				this.processedTime.text = "next time";
			}
			break;
		}
		}
	}

	/// <summary>
	/// Moves the output stack into the bag and quick-access bar, drops whatever does not fit at the
	/// player, then empties the tile entity's output. The NoUpdate transfer leaves both grids
	/// unrefreshed, so each gets UpdateContent at the end.
	/// </summary>
	public void putOutputInBagOrQuickAccess()
	{
		ItemStack itemStack = this.te.GetOutput();
		if (itemStack.IsEmpty())
		{
			return;
		}
		bool transferred = NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.invGridBag, this.invGridQuickAccess, ref itemStack, null, null);
		if (!itemStack.IsEmpty())
		{
			DropStack(itemStack);
			itemStack.Clear();
		}
		this.te.SetOutput(ItemStack.Empty.Clone());
		this.invGridBag.UpdateContent();
		this.invGridQuickAccess.UpdateContent();
	}

	private void DropStack(ItemStack leftOver)
	{
		// Spawns the stack through the game manager at the local player's position under that
		// player's id, then plays a receive sound.
		this.gm.ItemDropServer(leftOver, this.gm.World.GetLocalPlayer().GetPosition(), new Vector3(0.5f, 0f, 0.5f), this.gm.World.GetLocalPlayer().belongsPlayerId, 60f);
		Audio.Manager.BroadcastPlay("ui_recieved_misc");
	}

	/// <summary>
	/// Stores the recipe on the tile entity and refreshes the preview; a null recipe clears the
	/// preview through type 0.
	/// </summary>
	public void SetSelectedRecipe(Recipe _recipe)
	{
		this.te.SetCurrentRecipe(_recipe);
		if (_recipe != null)
		{
			this.updateOutputPreview(_recipe.itemValueType);
		}
		else
		{
			this.updateOutputPreview(0);
		}
	}

	/// <summary>
	/// The checks run in order, and each failure returns with a tooltip: already cooking, empty
	/// input, no recipe, or the tile entity refusing to operate at the current ticks.
	/// </summary>
	public void Cook()
	{
		if (this.te.isCooking)
		{
			return;
		}
		if (this.isItemStackArrayEmpty(this.te.GetInput()))
		{
			this.gm.ShowTooltip("Set a cookable item in the \"Input\" grid");
			return;
		}
		if (this.te.GetCurrentRecipe() == null)
		{
			this.gm.ShowTooltip("Recipe could not be found.");
			return;
		}
		if (!this.te.CanOperate(GameTimer.Instance.ticks))
		{
			this.gm.ShowTooltip("Tooltip.Refused");
			return;
		}
		if (this.te.GetCurrentRecipe() == null && this.GridType.Equals(EnumCampfireGridType.Input))
		{
			ItemStack[] input = this.te.GetInput();
			for (int i = 0; i < input.Length; i++)
			{
				this.DropStack(input[i].Clone());
				input[i].Clear();
			}
			this.te.SetInput(input);
			this.SetContent(this.te.GetInput());
			this.gm.ShowTooltip("Recipe not valid or maybe not yet added to the cache.");
		}
		Manager.BroadcastPlay("ui_use_workbench");
		this.te.Cook();
	}

	protected bool isItemStackArrayEmpty(ItemStack[] _items)
	{
		for (int i = 0; i < _items.Length; i++)
		{
			if (!_items[i].IsEmpty())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the class name of the current recipe's output item, or an empty string when there is
	/// no recipe.
	/// </summary>
	protected string getOutputType()
	{
		Recipe currentRecipe = te.GetCurrentRecipe();
		if (currentRecipe != null)
		{
			return ItemClass.GetForId(currentRecipe.itemValueType).Name;
		}
		return string.Empty;
	}

	/// <summary>
	/// Registers this grid as a listener when a tile entity is set while none was held, and
	/// unregisters it from the old one when null is passed.
	/// </summary>
	public void SetTileEntityCampfire(TileEntityCampfire _te)
	{
		if (_te == null)
		{
			if (this.te != null)
			{
				bool removed = this.te.listeners.Remove(this);
			}
		}
		if (_te != null && this.te == null)
		{
			_te.listeners.Add(this);
		}
		this.te = _te;
	}

	/// <summary>
	/// Removing an input stack reselects the recipe from what is left and stops cooking. Removing
	/// the utensil first returns every ingredient to the player, then reselects the recipe and
	/// rebuilds the cooking grid for the now empty slot. Every case ends by writing the grid back
	/// to the tile entity.
	/// </summary>
	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		switch (GridType)
		{
		case EnumCampfireGridType.Input:
			SetSelectedRecipe(this.GetRecipeFromInputGrid());
			te.isCooking = (false);
			break;
		case EnumCampfireGridType.Output:
			break;
		case EnumCampfireGridType.Utensil:
			this.RestockCookingGridItemsToBagOrQuickAccess();
			SetSelectedRecipe(this.GetRecipeFromInputGrid());
			te.isCooking = (false);
			this.syncCookingGrid(this.items[0]);
			break;
		}
		this.syncUIToTE();
	}

	/// <summary>
	/// Hands each non-empty input stack to the bag and quick-access bar. Already empty slots and
	/// fully transferred stacks get fresh empty stacks, while any remainder stays in the input that
	/// is written back.
	/// </summary>
	private void RestockCookingGridItemsToBagOrQuickAccess()
	{
		ItemStack[] input = this.te.GetInput();
		for (int i = 0; i < input.Length; i++)
		{
			if (input[i].IsEmpty())
			{
				input[i] = ItemStack.Empty.Clone();
			}
			else
			{
				bool transferred = NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.invGridBag, this.invGridQuickAccess, ref input[i], null, null);
				if (input[i].IsEmpty())
				{
					input[i] = ItemStack.Empty.Clone();
				}
			}
		}
		this.te.SetInput(input);
		this.invGridBag.UpdateContent();
		this.invGridQuickAccess.UpdateContent();
	}

	public Recipe GetCraftableRecipe()
	{
		return this.te.GetCurrentRecipe();
	}

	/// <summary>
	/// After the base handling, each grid type reacts: fuel and utensil show a hint about what is
	/// still missing, input reselects the recipe, and output plays a sound. The grid is then
	/// written back to the tile entity.
	/// </summary>
	public override void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		base.OnItemAdded(_idx, _itemStack);
		switch (GridType)
		{
		case EnumCampfireGridType.Fuel:
			if (te.GetUtensil().IsEmpty())
			{
				this.gm.ShowTooltip("You need a cooking utensil equipped for the warmth of the campfire.");
			}
			else if (te.IsInputEmpty())
			{
				this.gm.ShowTooltip("Don't forget some ingredients to cook your meals :)");
			}
			break;
		case EnumCampfireGridType.Input:
		{
			Recipe recipeFromInputGrid = this.GetRecipeFromInputGrid();
			this.SetSelectedRecipe(recipeFromInputGrid);
			if (recipeFromInputGrid != null && !te.isCooking)
			{
				// If the new recipe makes a different item than the one in the output, the input
				// is written to the tile entity first, then the old output is moved out to the
				// player.
				if (!te.GetOutput().IsEmpty() && te.GetOutput().itemValue.type != recipeFromInputGrid.itemValueType)
				{
					this.syncUIToTE();
					putOutputInBagOrQuickAccess();
				}
				this.TEpercentCrafting += recipeFromInputGrid.craftingTime;
				if (!CraftingManager.AlreadyCraftedList.Contains(recipeFromInputGrid.GetName()))
				{
					this.cookableItems.AddRecipe(recipeFromInputGrid);
				}
			}
			Audio.Manager.BroadcastPlay("ui_add_item");
			if (this.isItemStackArrayEmpty(this.te.GetFuel()))
			{
				this.gm.ShowTooltip("Remember to add fuel.");
			}
			else if (this.te.GetUtensil().IsEmpty())
			{
				this.gm.ShowTooltip("You need a cooking utensil equipped for the warmth of the campfire.");
			}
			break;
		}
		case EnumCampfireGridType.Utensil:
			if (this.isItemStackArrayEmpty(this.te.GetFuel()))
			{
				this.gm.ShowTooltip("Remember to add fuel.");
			}
			else if (te.IsInputEmpty())
			{
				this.gm.ShowTooltip("Don't forget some ingredients to cook your meals :)");
			}
			// The utensil slot holds only the new stack, which also sets the cooking-grid layout.
			this.SetContent(new ItemStack[]
			{
				_itemStack
			});
			this.syncCookingGrid(_itemStack);
			break;
		case EnumCampfireGridType.Output:
			Audio.Manager.BroadcastPlay("ui_recieved_misc");
			break;
		}
		this.syncUIToTE();
	}

	/// <summary>
	/// Tries campfire recipes from most to fewest ingredients and returns the first whose crafting
	/// tool matches the equipped utensil and whose ingredients can be taken at least once from
	/// ItemStack.Clone of these slots; returns null when none match.
	/// </summary>
	protected Recipe GetRecipeFromInputGrid()
	{
		Recipe result = null;
		List<Recipe> recipes = new List<Recipe>();
		recipes.AddRange(CraftingManager.GetCraftingAreaRecipes("campfire"));
		recipes.Sort(CompareRecipes);
		foreach (Recipe recipe in recipes)
		{
			if (recipe.craftingToolType == te.GetUtensil().itemValue.type && recipe.RemoveRecipeFromItemStack(ItemStack.Clone(this.items), 1) > 0)
			{
				result = recipe;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Sorts by ingredient count, largest first: 3 against 1 gives 1 - 3 = -2, so the recipe with 3
	/// ingredients comes first.
	/// </summary>
	protected int CompareRecipes(Recipe r1, Recipe r2)
	{
		return r2.ingredients.Count - r1.ingredients.Count;
	}

	/// <summary>
	/// Returns early when the cooking grid has no child slots; otherwise it expects at least four.
	/// The utensil name picks the layout: a knife shows only the first slot at an offset, the other
	/// named utensils and any other crafting tool show all four, and anything else, including no
	/// class, hides them all.
	/// </summary>
	protected void syncCookingGrid(ItemStack _itemStack)
	{
		if (cookingGrid.transform.childCount == 0)
		{
			return;
		}
		ItemClass utensilClass = ItemClass.GetForId(_itemStack.itemValue.type);
		string utensilName = string.Empty;
		if (utensilClass != null)
		{
			utensilName = utensilClass.GetItemName();
			if (utensilName == null)
			{
				utensilName = string.Empty;
			}
			if (utensilName.Equals("casserolePan"))
			{
				cookingGrid.maxPerLine = 2;
				cookingGrid.transform.GetChild(0).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(1).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(2).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(3).gameObject.SetActive(true);
				cookingGrid.transform.localPosition = Vector3.zero;
			}
			else if (utensilName.Equals("knife"))
			{
				cookingGrid.maxPerLine = 2;
				cookingGrid.transform.GetChild(0).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(1).gameObject.SetActive(false);
				cookingGrid.transform.GetChild(2).gameObject.SetActive(false);
				cookingGrid.transform.GetChild(3).gameObject.SetActive(false);
				cookingGrid.transform.localPosition = new Vector3(71f, -45f, 0f);
			}
			else if (utensilName.Equals("pot"))
			{
				cookingGrid.maxPerLine = 2;
				cookingGrid.transform.GetChild(0).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(1).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(2).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(3).gameObject.SetActive(true);
				cookingGrid.transform.localPosition = Vector3.zero;
			}
			else if (utensilName.Equals("pie_maker"))
			{
				cookingGrid.maxPerLine = 2;
				cookingGrid.transform.GetChild(0).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(1).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(2).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(3).gameObject.SetActive(true);
				cookingGrid.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			else if (utensilClass.bCraftingTool)
			{
				cookingGrid.maxPerLine = 2;
				cookingGrid.transform.GetChild(0).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(1).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(2).gameObject.SetActive(true);
				cookingGrid.transform.GetChild(3).gameObject.SetActive(true);
				cookingGrid.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			else
			{
				cookingGrid.maxPerLine = 2;
				cookingGrid.transform.GetChild(0).gameObject.SetActive(false);
				cookingGrid.transform.GetChild(1).gameObject.SetActive(false);
				cookingGrid.transform.GetChild(2).gameObject.SetActive(false);
				cookingGrid.transform.GetChild(3).gameObject.SetActive(false);
				cookingGrid.transform.localPosition = Vector3.zero;
			}
		}
		else
		{
			cookingGrid.maxPerLine = 2;
			cookingGrid.transform.GetChild(0).gameObject.SetActive(false);
			cookingGrid.transform.GetChild(1).gameObject.SetActive(false);
			cookingGrid.transform.GetChild(2).gameObject.SetActive(false);
			cookingGrid.transform.GetChild(3).gameObject.SetActive(false);
			cookingGrid.transform.localPosition = Vector3.zero;
		}
		// After the layout, the grid is repositioned, this grid's content is set to the utensil
		// stack, and the cookable-item list is refreshed.
		cookingGrid.Reposition();
		this.SetContent(new ItemStack[]
		{
			_itemStack
		});
		cookableItems.UpdateCookableItems();
	}

	/// <summary>
	/// Type 0 clears the preview; any other type shows its localized name and icon, with the static
	/// icon at half alpha and the spinner fully opaque.
	/// </summary>
	protected void updateOutputPreview(int _outputItemType)
	{
		if (_outputItemType != 0)
		{
			ItemClass outputClass = ItemClass.GetForId(_outputItemType);
			processedName.text = Localization.Get(outputClass.Name, string.Empty);
			processedIcon.spriteName = outputClass.GetIconName();
			processedIcon.color = ItemClass.GetForId(_outputItemType).GetIconTint();
			spinningIcon.spriteName = outputClass.GetIconName();
			spinningIcon.color = ItemClass.GetForId(_outputItemType).GetIconTint();
			processedIcon.alpha = 0.5f;
			spinningIcon.alpha = 1f;
		}
		else
		{
			processedName.text = string.Empty;
			processedIcon.spriteName = string.Empty;
			spinningIcon.spriteName = string.Empty;
			processedIcon.alpha = 0f;
			spinningIcon.alpha = 0f;
		}
	}

	/// <summary>
	/// Copies the tile entity's slots for this GridType into the grid. _dataObject is read as bit
	/// flags: bit 1 plays the fuel-load sound and bit 4 the output-received sound.
	/// </summary>
	protected void syncTEToUI(int _dataObject)
	{
		if (te == null)
		{
			return;
		}
		switch (GridType)
		{
		case EnumCampfireGridType.Fuel:
		{
			// The fuel label appears while any fuel is left, and hides with a removal sound when
			// fuel reaches zero.
			int totalFuel = te.GetFuelLeft(0uL) + te.GetFuelInStorage();
			if (totalFuel > 0)
			{
				if (!lblInfoFuel.gameObject.activeSelf)
				{
					lblInfoFuel.gameObject.SetActive(true);
				}
			}
			else if (totalFuel == 0 && lblInfoFuel.gameObject.activeSelf)
			{
				lblInfoFuel.gameObject.SetActive(false);
				Manager.PlayInsidePlayerHead("ui_game_item_removed");
			}
			SetContent(te.GetFuel());
			if ((_dataObject & 1) != 0)
			{
				Manager.PlayInsidePlayerHead("tileentity_oven_load_fuel");
			}
			ItemValue burningItemValue = te.GetBurningItemValue();
			if (!burningItemValue.IsEmpty())
			{
				spFuelProgress.spriteName = ItemClass.GetForId(burningItemValue.type).GetIconName();
				spFuelProgress.gameObject.SetActive(true);
				// fuelMax is the burning item's fuel value and is the denominator of the bar fill
				// in Update.
				fuelMax = ItemClass.GetFuelValue(burningItemValue);
			}
			else
			{
				spFuelProgress.gameObject.SetActive(false);
			}
			break;
		}
		case EnumCampfireGridType.Input:
			SetContent(te.GetInput());
			break;
		case EnumCampfireGridType.Utensil:
			SetContent(new ItemStack[]
			{
				te.GetUtensil()
			});
			break;
		case EnumCampfireGridType.Output:
			SetContent(new ItemStack[]
			{
				te.GetOutput()
			});
			if ((_dataObject & 4) != 0)
			{
				Audio.Manager.BroadcastPlay("ui_recieved_misc");
			}
			break;
		}
	}

	/// <summary>
	/// Writes the stacks to the tile entity and the grid, then runs OnItemAdded for each non-empty
	/// slot, so the recipe and hints update as if each stack had been dropped in. Does nothing for
	/// a null array or a non-input grid.
	/// </summary>
	public void SetInput(ItemStack[] _items)
	{
		if (_items == null)
		{
			return;
		}
		if (this.GridType.Equals(EnumCampfireGridType.Input))
		{
			te.SetInput(_items);
			SetContent(_items);
			for (int i = 0; i < _items.Length; i++)
			{
				if (_items[i] != null && (!_items[i].IsEmpty() && !_items[i].itemValue.IsEmpty()) && _items[i].count > 0)
				{
					OnItemAdded(i, _items[i]);
				}
			}
		}
	}

	/// <summary>
	/// Writes the grid's stacks to the tile entity. The flag is raised around each setter, so
	/// OnTileEntityChanged ignores any change notice raised during the call instead of overwriting
	/// the grid.
	/// </summary>
	protected void syncUIToTE()
	{
		if (te == null)
		{
			return;
		}
		switch (GridType)
		{
		case EnumCampfireGridType.Fuel:
			bWaitingForServerResponse = true;
			te.SetFuel(items);
			bWaitingForServerResponse = false;
			break;
		case EnumCampfireGridType.Input:
			bWaitingForServerResponse = true;
			te.SetInput(items);
			bWaitingForServerResponse = false;
			break;
		case EnumCampfireGridType.Utensil:
			bWaitingForServerResponse = true;
			te.SetUtensil(items[0]);
			bWaitingForServerResponse = false;
			break;
		case EnumCampfireGridType.Output:
			bWaitingForServerResponse = true;
			te.SetOutput(items[0]);
			bWaitingForServerResponse = false;
			break;
		}
	}

	/// <summary>
	/// An input stack goes into the first slot that is empty or holds an item with the same class
	/// name, with counts added without a limit. An earlier empty slot wins over a later match, and
	/// the result is -1 when every slot holds other items.
	/// </summary>
	public override int AddItemStackNoUpdate(ItemStack _itemStack)
	{
		int result = -1;
		switch (GridType)
		{
		case EnumCampfireGridType.Fuel:
			result = base.AddItemStackNoUpdate(_itemStack);
			break;
		case EnumCampfireGridType.Output:
			result = base.AddItemStackNoUpdate(_itemStack);
			break;
		case EnumCampfireGridType.Utensil:
			result = base.AddItemStackNoUpdate(_itemStack);
			break;
		case EnumCampfireGridType.Input:
			for (int i = 0; i < this.items.Length; i++)
			{
				if (this.items[i].IsEmpty())
				{
					this.items[i] = _itemStack;
					result = i;
					break;
				}
				if (ItemClass.GetForId(_itemStack.itemValue.type).Name.Equals(ItemClass.GetForId(this.items[i].itemValue.type).Name))
				{
					this.items[i].count += _itemStack.count;
					result = i;
					break;
				}
			}
			break;
		}
		return result;
	}

	public void OnTileEntityChanged(TileEntity _te, int _dataObject)
	{
		if (!bWaitingForServerResponse)
		{
			syncTEToUI(_dataObject);
		}
	}

	/// <summary>
	/// Chooses which campfire section this grid stands for; the whole class branches on it.
	/// </summary>
	public EnumCampfireGridType GridType;

	public Transform lblTimeValue;

	public Transform lblCountValue;

	private TileEntityCampfire te;

	private Transform lblInfoFuel;

	private Transform spFuelProgressBar;

	private UILabel txtLblInfoFuel;

	private UILabel lblInputName;

	private UILabel cookingToolTitle;

	private UILabel processedName;

	private UISprite spFuelProgress;

	private UISprite processedIcon;

	private UISprite spinningIcon;

	private UISprite progressIcon;

	private int fuelMax;

	private int fuelSprites;

	private float TEpercentCrafting;

	private UILabel processedCount;

	private UILabel processedTime;

	/// <summary>
	/// Raised only while syncUIToTE is writing to the tile entity.
	/// </summary>
	private bool bWaitingForServerResponse;

	private int ingredientAddCount;

	private string[] ingredientsInputToHighlight;

	private NGuiListCookableItems cookableItems;

	private Transform btnCook;

	private UIGrid cookingGrid;

	private float curVolume;

	/// <summary>
	/// False until Update has laid out the cooking grid for the current utensil.
	/// </summary>
	private bool currentByUtensilSet;

	private NGuiInvGrid invGridBag;

	private NGuiInvGrid invGridQuickAccess;

	private GameManager gm;
}
