/*
 * Builds and drives the crafting recipe list: it filters recipes by the selected category or a
 * search string, colours and tags each entry by whether it was crafted before and can be crafted
 * from the bag, quick-access and dragged items, and rebuilds the list whenever those grids change.
 * Clicking an entry moves the recipe's ingredients out of a merged bag-plus-quick-access snapshot
 * into the crafting grid, first returning anything already in that grid to the bag, belt or the
 * ground. Each entry's userData carries an NButtonItem that OnSelected reads to choose what a
 * click does. Removal sorts the snapshot by stack count and restores slot positions afterwards
 * through the shared _sortedStacks field, so the two helpers must run as a pair.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public partial class NGuiListCraftableItems : NGuiList, INGuiButtonOnClick, INGuiButtonOnHover, IInvGridChangedListener
{
	/// <summary>
	/// Entry colours: ColorCrafted and ColorNotCrafted mark recipe state, and ColorHeader is used
	/// for section headers and wildcard forge recipes; dimmed variants are derived from the first
	/// two in RefreshCraftableItems.
	/// </summary>
	public Color ColorCrafted;
	public Color ColorNotCrafted;
	public Color ColorHeader;
	
	/// <summary>
	/// Category buttons; Awake routes their click and hover callbacks to this object, and
	/// NGuiButtonOnClick maps each one to a category key.
	/// </summary>
	public Transform btnBasics; 
	public Transform btnBuild; 
	public Transform btnResources;
	public Transform btnGuns;
	public Transform btnTools;
	public Transform btnCooking;
	public Transform btnMedicine;
	public Transform btnClothing;
	public Transform btnForging;
	public Transform btnFurniture;
	public Transform btnMisc;
	public Transform btnScrap;

	public Transform InvGridCraftingGrid;
	public Transform InvGridBag;
	public Transform InvGridQuickAccess;
	public Transform inputSearch;
	public AudioClip ClickItemSound;

	/// <summary>
	/// Lower-cased search text, or null when the field is blank, which turns searching off.
	/// </summary>
	private string _searchString;
	private NGuiInvGridCrafting _myNGuiInvGridCrafting;
    private NGuiInvGrid _ngguiInvGridBag;
    private NGuiInvGrid _ngguiInvGridQuickAccess;
    private GameManager _gm;
	
	/// <summary>
	/// Receives each listed recipe name on every rebuild and is not cleared between rebuilds.
	/// </summary>
	private List<string> _craftableList = new List<string>();
	private Dictionary<string, Recipe> dicRecipe = new Dictionary<string, Recipe>();

    /// <summary>
    /// Starts as the same key that btnScrap selects and that adds the station entries, but Awake
    /// overrides it with the basics key.
    /// </summary>
    private string _mySelectedCategory = CompressorX.TextFilter.SmartCompress(291115);

    protected override void Awake() {
		base.Awake();
        // Inventory grids are registered as change listeners so that adding or removing an item
        // rebuilds the list through UpdatePlayerItems.
        _gm = (GameManager)FindObjectOfType(typeof(GameManager));

        if(InvGridCraftingGrid != null) {
            _myNGuiInvGridCrafting = InvGridCraftingGrid.GetComponent<NGuiInvGridCrafting>();
        }
			
        if(InvGridBag != null) {
            _ngguiInvGridBag = InvGridBag.GetComponent<NGuiInvGrid>();
            _ngguiInvGridBag.AddChangeListener(this);
        }

        if(InvGridQuickAccess != null) {
            _ngguiInvGridQuickAccess = InvGridQuickAccess.GetComponent<NGuiInvGrid>();
            _ngguiInvGridQuickAccess.AddChangeListener(this);
        }

		if(btnBasics != null) {
			btnBasics.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnBasics.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}
		
		if(btnBuild != null) {
			btnBuild.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnBuild.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}
		
		if(btnResources != null) {
			btnResources.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnResources.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}

		if(btnGuns != null) {
			btnGuns.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnGuns.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}
				
		if(btnTools != null) {
			btnTools.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnTools.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}
		
		if(btnCooking != null) {
			btnCooking.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnCooking.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}
		
		if(btnMedicine != null) {
			btnMedicine.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnMedicine.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}

		if(btnClothing != null) {
			btnClothing.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnClothing.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}
		
		if(btnForging != null) {
			btnForging.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnForging.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}
		
		if(btnFurniture != null) {
			btnFurniture.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnFurniture.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}
		
		if(btnMisc != null) {
			btnMisc.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnMisc.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}
		
		if(btnScrap != null) {
			btnScrap.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			btnScrap.GetComponent<NGuiButtonOnClickHandler>().OnHoverDelegate = this;
		}

		// SetCategory rebuilds the list here, which needs the bag and quick-access grids to be
		// assigned already.
		IsLocalized = false;
		
		SetCategory(CompressorX.TextFilter.SmartCompress(229062));
		SetHover(btnBasics);
		
		if(inputSearch != null) {
			inputSearch.GetComponent<UILabel>().text = Localization.Get(CompressorX.TextFilter.SmartCompress(295923), string.Empty);
		}
	}

	/// <summary>
	/// In Unity, Awake runs before OnEnable, so on first activation the list is built twice; later
	/// enables rebuild it so it matches the current inventory.
	/// </summary>
	protected void OnEnable() {
		RefreshCraftableItems();
	}
	
	public void SetCategory(string category)
	{
		_mySelectedCategory = category;
		RefreshCraftableItems();
	}
		
	public void OnSearchFieldChanged()
	{
		// Lower-casing here matches the lower-cased names compared in the search filters, so the
		// search ignores case.
		_searchString = UIInput.current.value.ToLower();
		if (_searchString.IsBlank()) _searchString = null;
		SetHover(null);
		RefreshCraftableItems();
	}
	
	public void RefreshCraftableItems()
	{
		// Because this is true, the filter on the next lines keeps every recipe with an empty
		// crafting area that is not a wildcard forge category, whatever the inventory holds.
		bool showAllRecipes = true;
		bool isSearching = _searchString != null && _searchString.Length > 0;
		
		// Counts come from the bag, the quick-access bar and any dragged stack, and are used only
		// for the CanBeCraftedWith checks and sort keys.
		Dictionary<ItemValue, int> inventory = GetInventoryItemValues();
		List<NGuiListItem> nContent = new List<NGuiListItem>();

		string headerText = _mySelectedCategory;
		if(isSearching) {
			headerText = Localization.Get(CompressorX.TextFilter.SmartCompress(295944), string.Empty);
		}

		NGuiListItem header = new NGuiListItem(headerText, ColorHeader, NGUIText.Alignment.Center);
		header.userData = new NButtonItem(NButtonItemNames.NonButton, null, null);
		nContent.Add(header);

		// Only recipes with an empty craftingArea are listed; wildcard forge recipes are left out
		// here and appended separately for the scrap category.
		List<Recipe> recipeList = CraftingManager.GetRecipes().Where(a => a.craftingArea.Equals(string.Empty) && !a.wildcardForgeCategory && (showAllRecipes || a.CanBeCraftedWith(inventory) || CraftingManager.AlreadyCraftedList.Contains(a.GetName()))).ToList();

		int indexOfIngredientMatches = -1;
		if(!isSearching) {
			// Block recipes are matched against the block's group names and item recipes against
			// the item class groups, so one recipe can appear under several categories.
			recipeList = recipeList.Where(a => ItemClass.GetForId(a.itemValueType).IsBlock() ? Block.list[Block.GetBlockValue(a.GetName()).type].GroupNames.Contains(_mySelectedCategory) : ItemClass.GetForId(a.itemValueType).Groups.Contains(_mySelectedCategory)).ToList();
			// Booleans sort descending with true first: craftable recipes come first, then ones
			// crafted before, then the rest alphabetically by localized name.
			recipeList = recipeList.OrderByDescending(a => a.CanBeCraftedWith(inventory)).ThenByDescending(a => CraftingManager.AlreadyCraftedList.Contains(a.GetName())).ThenBy(a => Localization.Get(a.GetName(), string.Empty)).ToList();
		} else {
			// Name matches keep GetRecipes order and are not sorted; searching also ignores the
			// selected category.
			List<Recipe> fullRecipeList = recipeList;
			recipeList = recipeList.Where(a => Localization.Get(a.GetName(), string.Empty).ToLower().Contains(_searchString)).ToList();
			// Marks where the ingredient-match section begins, so the loop below can insert its
			// header there.
			indexOfIngredientMatches = recipeList.Count;
			
			// Built from the unfiltered list, so a recipe whose name and ingredients both match
			// appears in both sections.
			fullRecipeList = fullRecipeList.Where(a => a.ingredients.Where(IsIngredientMatchingSearch).ToList().Count > 0).ToList();
			
			fullRecipeList = fullRecipeList.OrderByDescending(a => a.CanBeCraftedWith(inventory)).ThenByDescending(a => CraftingManager.AlreadyCraftedList.Contains(a.GetName())).ThenBy(a => Localization.Get(a.GetName(), string.Empty)).ToList();
			
			recipeList.AddRange(fullRecipeList);
		}

		for(int i = 0; i < recipeList.Count; i++) {
			// The header goes in before the recipe at this index, then i is stepped back so that
			// recipe is still listed next time round. For example, with 3 name matches and 2
			// ingredient matches the header sits between the third and fourth recipes. If nothing
			// matches by ingredient, the index equals the count and the header never appears.
			if(i == indexOfIngredientMatches) {
				NGuiListItem ingredientMatchesHeader = new NGuiListItem(Localization.Get(CompressorX.TextFilter.SmartCompress(295971), string.Empty), ColorHeader, NGUIText.Alignment.Center);
				ingredientMatchesHeader.userData = new NButtonItem(NButtonItemNames.NonButton, null, null);
				nContent.Add(ingredientMatchesHeader);
				indexOfIngredientMatches = -1;
				--i;
				continue;
			}
			string recipeName = recipeList[i].GetName();
			Recipe recipe = recipeList[i];
			bool isCrafted = CraftingManager.AlreadyCraftedList.Contains(recipeName);
			bool canBeCrafted = recipe.CanBeCraftedWith(inventory);
			
			// Bag slots come first, then quick-access slots, so index j maps to the bag when j is
			// below bagItems.Length.
			var bagItems = _ngguiInvGridBag.GetItemStack();
			var quickAccessItems = _ngguiInvGridQuickAccess.GetItemStack();
			var unitedItemStack = ItemStack.CreateArray(bagItems.Length + quickAccessItems.Length);
			for(int j = 0; j < unitedItemStack.Length; j++)
			{
				unitedItemStack[j] = j >= bagItems.Length ? quickAccessItems[j - bagItems.Length] : bagItems[j];
			}

			// For part-based items the CanBeCraftedWith result is replaced: every ingredient with
			// a positive count needs at least one slot of the same item type, whatever the
			// quantity. The scan breaks on the first match, and an ingredient with no match leaves
			// hasAll false and ends the check. With no positive-count ingredients, or with no
			// slots, the result is false.
			if(ItemClass.list[recipe.itemValueType].HasParts) {
				bool hasAll = false;
				foreach(var craftMat in recipe.ingredients) {
					if(craftMat.count <= 0) continue;
					
					for(int j = 0; j < unitedItemStack.Length; j++)
					{
						if(unitedItemStack[j].itemValue.type == craftMat.itemValue.type)
						{
							hasAll = true;
							break;
						}
						else
						{
							hasAll = false;
						}						
					}
					
					if(!hasAll) break;
				}
				canBeCrafted = hasAll;
			}
			
			// Scaling a colour scales alpha too, so alpha is reset: (1,1,1,1)*0.7 becomes
			// (0.7,0.7,0.7,1).
			Color notCraftedDimColor = ColorNotCrafted*0.7f;
			notCraftedDimColor.a = 1.0f;
			Color craftedDimColor = ColorCrafted*0.6f;
			craftedDimColor.a = 1.0f;
			Color itemColor = notCraftedDimColor;
			
			// The first branch that matches wins, so a recipe that was crafted before and can be
			// crafted now gets full ColorCrafted, and one crafted before but not craftable now
			// gets the dimmed version.
			if(recipe.wildcardForgeCategory) {
				itemColor = ColorHeader;
			} else if(isCrafted && canBeCrafted) {
				itemColor = ColorCrafted;
			} else if(isCrafted && !canBeCrafted) {
				itemColor = craftedDimColor;
			} else if(canBeCrafted) {
				itemColor = ColorNotCrafted;
			} else if(ItemClass.list[recipe.itemValueType].HasParts) {
				itemColor= ColorCrafted;
			}
			
			NGuiListItem listItem = new NGuiListItem(string.Format(CompressorX.TextFilter.SmartCompress(199918), Localization.Get(recipeName, string.Empty)), itemColor);
			// CanCraft stored here decides in OnSelected whether ingredients are pulled from the
			// inventory or the recipe is only previewed.
			listItem.userData = new NButtonItem(isCrafted ? NButtonItemNames.Crafted : NButtonItemNames.NotCrafted, recipeName, recipe, canBeCrafted);
			nContent.Add(listItem);
			
			_craftableList.Add(recipe.GetName());
		}
		
		// Station entries and wildcard forge recipes are added only when browsing the scrap
		// category, never while searching.
		if(!isSearching && _mySelectedCategory == CompressorX.TextFilter.SmartCompress(291115)) {
			NGuiListItem scrappingStation = new NGuiListItem(string.Format(CompressorX.TextFilter.SmartCompress(199918), Localization.Get(CompressorX.TextFilter.SmartCompress(295980), string.Empty)), ColorNotCrafted);
			NGuiListItem craftingStation = new NGuiListItem(string.Format(CompressorX.TextFilter.SmartCompress(199918), Localization.Get(CompressorX.TextFilter.SmartCompress(296011), string.Empty)), ColorNotCrafted);
			
			scrappingStation.userData = new NButtonItem(NButtonItemNames.ScrappingStation);
			craftingStation.userData = new NButtonItem(NButtonItemNames.CraftingStation);
			
			nContent.Add(scrappingStation);
			nContent.Add(craftingStation);

			var recipes = CraftingManager.GetRecipes();
			// Key 0 sorts first: recipes both crafted and craftable lead, then ones crafted but
			// not craftable now, then the rest.
			recipeList = recipes.Where(a => a.craftingArea.Equals(string.Empty) && a.wildcardForgeCategory).OrderBy(a => CraftingManager.AlreadyCraftedList.Contains(a.GetName()) && a.CanBeCraftedWith(inventory) ? 0 : 1).ThenBy(a => CraftingManager.AlreadyCraftedList.Contains(a.GetName()) && !a.CanBeCraftedWith(inventory) ? 0 : 1).ToList();
			foreach(Recipe recipe in recipeList)
			{
				string recipeName = recipe.GetName();
				bool isCrafted = CraftingManager.AlreadyCraftedList.Contains(recipeName);

				// Every recipe here has wildcardForgeCategory set, so the ternary always yields
				// ColorNotCrafted; the three-argument NButtonItem leaves CanCraft false, so a
				// click only previews.
				NGuiListItem listItem = new NGuiListItem(string.Format(CompressorX.TextFilter.SmartCompress(199918), Localization.Get(recipeName, string.Empty)), !recipe.wildcardForgeCategory ? ( !isCrafted ? ColorNotCrafted : ColorCrafted) : ColorNotCrafted);
				listItem.userData = new NButtonItem(isCrafted ? NButtonItemNames.Crafted : NButtonItemNames.NotCrafted, recipeName, recipe);
				nContent.Add(listItem);
				
			}


		}

		SetContent(nContent.ToArray());
	}

	/// <summary>
	/// Block ingredients are looked up through the block list so the block's localized name is
	/// searched; other items use their item localized name.
	/// </summary>
	private bool IsIngredientMatchingSearch(ItemStack _ingredient)
	{
		if(!ItemClass.GetForId(_ingredient.itemValue.type).IsBlock()) {
			return ItemClass.GetForId(_ingredient.itemValue.type).GetLocalizedItemName().ToLower().Contains(_searchString);
		}
		return Block.list[Block.GetBlockValue(ItemClass.GetForId(_ingredient.itemValue.type).GetItemName()).type].GetLocalizedBlockName().ToLower().Contains(_searchString);
	}
	
	/// <summary>
	/// Empty slots are not skipped, and stacks whose ItemValue keys are equal add up their counts
	/// across both grids.
	/// </summary>
	private Dictionary<ItemValue, int> GetInventoryItemValues()
	{
		Dictionary<ItemValue, int> inventory = new Dictionary<ItemValue, int>();
		
		foreach(ItemStack item in _ngguiInvGridBag.GetItemStack()) {
			if(inventory.ContainsKey(item.itemValue)) {
				inventory[item.itemValue] += item.count;
			}
			else {
				inventory[item.itemValue] = item.count;
			}
		}
		
		foreach(ItemStack item in _ngguiInvGridQuickAccess.GetItemStack()) {
			if(inventory.ContainsKey(item.itemValue)) {
				inventory[item.itemValue] += item.count;
			}
			else {
				inventory[item.itemValue] = item.count;
			}
		}

		// A stack held on the cursor still counts as owned, so recipes stay marked as craftable
		// while an ingredient is being dragged.
		if(NGuiDragAndDropItemRoot.item != null) {
			ItemStack draggedStack = NGuiDragAndDropItemRoot.item.GetItemStack();
			if(inventory.ContainsKey(draggedStack.itemValue)) {
				inventory[draggedStack.itemValue] += draggedStack.count;
			}
			else {
				inventory[draggedStack.itemValue] = draggedStack.count;
			}
		}
		
		return inventory;
	}
	
	public void AddRecipe(Recipe _r)
	{
		string recipeName = _r.GetName();
		
		// Looking for an exact match
		for(int i = 0; i < content.Length; i++)
		{
			// Only the first entry whose text equals the recipe name is recoloured.
			if(content[i].text.Equals(recipeName))
			{
				content[i].color = ColorCrafted;
				if(content[i].uiLabel)
				{
					content[i].uiLabel.color = ColorCrafted;
				}
				// NButtonItem is a struct, so unboxing yields a copy, and the change is lost
				// unless the copy is stored back into userData.
				NButtonItem oldUserData = (NButtonItem)content[i].userData;
				oldUserData.ButtonName = NButtonItemNames.Crafted;
				content[i].userData = oldUserData;

				break;
			}
		}
		
		// The full rebuild replaces the in-place edit above with freshly computed colours and
		// flags.
		RefreshCraftableItems();
	}
	
	/// <summary>
	/// Recipes not yet in AlreadyCraftedList are added and award unlockExpGain; repeats award
	/// craftExpGain instead.
	/// </summary>
	public void UnlockRecipe(Recipe _r) {
		// Add to already crafted list if not in already.
		string recipeName = _r.GetName();

		if(!CraftingManager.AlreadyCraftedList.Contains(recipeName)) {
			bool isNotExists = CraftingManager.AlreadyCraftedList.Add(recipeName);
			// first time crafting, award appropriate exp
			_gm.World.GetLocalPlayer().AddExp(_r.unlockExpGain);
		} else {
			_gm.World.GetLocalPlayer().AddExp(_r.craftExpGain);
		}
	}

    
    /// <summary>
    /// Empties the crafting grid. When the output slot holds no user-placed item, each slot is
    /// pushed into the bag and belt, any remainder is dropped at the player, and all three grids
    /// are refreshed because the transfer skips updates. Otherwise the slots are cleared and the
    /// output is sent on by putOutputInBagOrQuickAccess.
    /// </summary>
    private void MoveItemFromCraftingStationToBagOrBelt()
    {
        if(!_myNGuiInvGridCrafting.IsOutputItemPlacedByUser()) {
            var itemStack = _myNGuiInvGridCrafting.GetItemStack();
            for(int i = 0; i < itemStack.Length; i++) {
                var item = itemStack[i];
                if(!_myNGuiInvGridCrafting.uiInvGridCraftedItem.IsItemPlacedByUser()) {

                    if(!item.IsEmpty()) {
                        var result = NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate( _ngguiInvGridBag, _ngguiInvGridQuickAccess, ref item); 
                    }
                    
                    if(!item.IsEmpty()) {
                        DropItemOnPlayer(item);
                    }
                }
            }
            
            // The grid is cleared and then the edited array is written back, so the slots show
            // what is left after the transfers.
            _myNGuiInvGridCrafting.ClearItemStack();

            _myNGuiInvGridCrafting.SetContent(itemStack, true);
            _myNGuiInvGridCrafting.UpdateContent();
            
            _ngguiInvGridBag.UpdateContent();
            _ngguiInvGridQuickAccess.UpdateContent();
            
        } else {
            var itemStackCrafting = _myNGuiInvGridCrafting.GetItemStack();
            for(int i = 0; i < itemStackCrafting.Length; i++) {
                var item = itemStackCrafting[i];
                if(!_myNGuiInvGridCrafting.uiInvGridCraftedItem.IsItemPlacedByUser()) {
                    item.Clear();
                }
            }
            _myNGuiInvGridCrafting.ClearItemStack();
            _myNGuiInvGridCrafting.SetContent(itemStackCrafting, true);
            _myNGuiInvGridCrafting.UpdateContent();
            
            _myNGuiInvGridCrafting.putOutputInBagOrQuickAccess();
        }
    }

	private void DropItemOnPlayer(ItemStack _is) {
		// Spawns the stack at the local player's position, passing a fixed vector and the player's
		// id, then broadcasts a sound.
		_gm.ItemDropServer(_is, _gm.World.GetLocalPlayer().GetPosition(),
		                   new Vector3(0.5f, 0f, 0.5f), _gm.World.GetLocalPlayer().belongsPlayerId);
		Audio.Manager.BroadcastPlay(CompressorX.TextFilter.SmartCompress(186901));
	}
	
	/// <summary>
	/// A transform that matches no button changes nothing; each match sets the category, which
	/// rebuilds the list, and moves the hover marker.
	/// </summary>
	public void NGuiButtonOnClick(Transform _t)
	{
		if(_t.Equals(btnBasics)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(229062));
			SetHover(btnBasics);
		} else if(_t.Equals(btnBuild)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(228803));
			SetHover(btnBuild);
		} else if(_t.Equals(btnResources)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(228869));
			SetHover(btnResources);
		} else if(_t.Equals(btnGuns)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(228935));
			SetHover(btnGuns);
		} else if(_t.Equals(btnTools)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(229075));
			SetHover(btnTools);
		} else if(_t.Equals(btnCooking)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(229020));
			SetHover(btnCooking);
		} else if(_t.Equals(btnMedicine)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(229045));
			SetHover(btnMedicine);
		} else if(_t.Equals(btnClothing)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(229137));
			SetHover(btnClothing);
		} else if(_t.Equals(btnForging)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(291513));
			SetHover(btnForging);
		} else if(_t.Equals(btnFurniture)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(296036));
			SetHover(btnFurniture);
		} else if(_t.Equals(btnMisc)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(291571));
			SetHover(btnMisc);
		} else if(_t.Equals(btnScrap)) {
			SetCategory(CompressorX.TextFilter.SmartCompress(291115));
			SetHover(btnScrap);
		}
	}

	public void NGuiButtonOnHover(Transform _t, bool _isOver) {
		NGuiHoverOn(_t, _isOver);
	}

    /// <summary>
    /// Shows or hides the named child of the hovered button to match the hover state.
    /// </summary>
    private void NGuiHoverOn(Transform _t, bool _isOver) {
		var spriteAnchor = transform.FindChild(CompressorX.TextFilter.SmartCompress(296047));
    	_t.FindChild(CompressorX.TextFilter.SmartCompress(181538)).gameObject.SetActive(_isOver);
    }

	protected override void OnSelected(int _idx, string _text)
	{
		if(_myNGuiInvGridCrafting == null) return;
		if(_ngguiInvGridBag == null) return;

		// Cuts the text off at the first occurrence of the compressed marker string.
		if(_text.IndexOf(CompressorX.TextFilter.SmartCompress(53507)) > -1)
			_text = _text.Substring(0, _text.IndexOf(CompressorX.TextFilter.SmartCompress(53507)));

		if(ClickItemSound != null) {
			AudioSource iSound = NGUITools.PlaySound(ClickItemSound);
		}
		// The NButtonItem in userData, not the label text, decides what the click does.
		NButtonItem clickedButton = (NButtonItem)content[_idx].userData;
		
		// Station and header entries clear the selected recipe and return early, and the station
		// entries also highlight a grid and show a tooltip.
		if(clickedButton.ButtonName == NButtonItemNames.ScrappingStation) {
			_gm.ShowTooltip(CompressorX.TextFilter.SmartCompress(296062));
			_myNGuiInvGridCrafting.SetSelectedRecipe(null);
			_myNGuiInvGridCrafting.HightlightCraftedGrid();
			
			return;
		} else if(clickedButton.ButtonName == NButtonItemNames.CraftingStation) {
			_gm.ShowTooltip(CompressorX.TextFilter.SmartCompress(296097));
			_myNGuiInvGridCrafting.SetSelectedRecipe(null);
			_myNGuiInvGridCrafting.HightlightCraftingGrid();
			
			return;
		} else if(clickedButton.ButtonName == NButtonItemNames.NonButton) {
			_myNGuiInvGridCrafting.SetSelectedRecipe(null);
			return;
		} else if(clickedButton.CraftableRecipe == null) {
			return;
		}
		
		_myNGuiInvGridCrafting.OutlineRecipe(clickedButton.CraftableRecipe);
		var bagItems = _ngguiInvGridBag.GetItemStack();
		var quickAccessItems = _ngguiInvGridQuickAccess.GetItemStack();
		// The snapshot is filled only when the recipe can be crafted; otherwise it stays a fresh
		// array that nothing reads.
		var unitedItemStack = ItemStack.CreateArray(bagItems.Length + quickAccessItems.Length);
		
		if(clickedButton.CanCraft) {
			for(int i = 0; i < unitedItemStack.Length; i++) {
				unitedItemStack[i] = i >= bagItems.Length ? quickAccessItems[i - bagItems.Length] : bagItems[i];
			}
		}
		
		Recipe recipe = clickedButton.CraftableRecipe;
		
		// Switching to a different recipe first returns the grid's current contents to the
		// inventory, so ingredients from the old recipe are not lost.
		if(!recipe.Equals(_myNGuiInvGridCrafting.GetCraftableRecipe(), true)) {
			MoveItemFromCraftingStationToBagOrBelt();
			_myNGuiInvGridCrafting.ClearItemStack();
			
			_myNGuiInvGridCrafting.SetSelectedRecipe(recipe);
			
			if(clickedButton.CanCraft) {
				for(int i = 0; i < unitedItemStack.Length; i++) {
					unitedItemStack[i] = i >= bagItems.Length ? quickAccessItems[i - bagItems.Length] : bagItems[i];
				}
			}
		}
		
		if(recipe.tooltip != null) {
			_gm.ShowTooltip(recipe.tooltip);
		}
		
		_myNGuiInvGridCrafting.SetSelectedRecipe(recipe);
		
		// Part-based recipes return the grid contents again and take a new snapshot, because that
		// return changed the bag and belt after the earlier snapshot was taken.
		if(ItemClass.list[recipe.itemValueType].HasParts) {
			MoveItemFromCraftingStationToBagOrBelt();
			_myNGuiInvGridCrafting.UpdateContent();
			
			if(clickedButton.CanCraft) {
				bagItems = _ngguiInvGridBag.GetItemStack();
				quickAccessItems = _ngguiInvGridQuickAccess.GetItemStack();
				unitedItemStack = ItemStack.CreateArray(bagItems.Length + quickAccessItems.Length);
				
				for(int i = 0; i < unitedItemStack.Length; i++) {
					unitedItemStack[i] = i >= bagItems.Length ? quickAccessItems[i - bagItems.Length] : bagItems[i];
				}
				
				RemoveRecipeFromItemStackHasParts(recipe, unitedItemStack, bagItems, quickAccessItems);
				_myNGuiInvGridCrafting.UpdateContent();
			}
		} else {
			if(clickedButton.CanCraft) {
				RemoveRecipeFromItemStackDefault(recipe, unitedItemStack, bagItems, quickAccessItems);
			}
		}
		
		// When the recipe can't be crafted, it is only outlined on the grid without moving any
		// items.
		if(!clickedButton.CanCraft) {
			PreviewRecipe(clickedButton.CraftableRecipe);
		}
	}
	
	/// <summary>
	/// Does nothing while crafting is in progress. A null recipe empties the grid into the
	/// inventory and clears the grid's recipe.
	/// </summary>
	public void PreviewRecipe(Recipe _craftableRecipe) {

		if(_myNGuiInvGridCrafting.IsCrafting())  return;
		
		if(_craftableRecipe != null) {
			_myNGuiInvGridCrafting.SetSelectedRecipe(_craftableRecipe);
			_myNGuiInvGridCrafting.OutlineRecipe(_craftableRecipe);
		} else {
			if(!_myNGuiInvGridCrafting.IsItemStackEmpty()) {
				MoveItemFromCraftingStationToBagOrBelt();
			}
			_myNGuiInvGridCrafting.ClearCraftingGridRecipe();
		}
	}

	public void ScrapItem(ItemStack _scrapStack) {
		if(_myNGuiInvGridCrafting == null || _ngguiInvGridBag == null || _myNGuiInvGridCrafting.IsCrafting()) return;

		if(!_myNGuiInvGridCrafting.IsItemStackEmpty()) {
			MoveItemFromCraftingStationToBagOrBelt();
			_myNGuiInvGridCrafting.ClearItemStack();
		}
		
		// Truncates half of the slot count, so a 3 by 3 grid gives slot 4 and a 2 by 2 grid gives
		// slot 2.
		int slotNumber = (int) (_myNGuiInvGridCrafting.row*_myNGuiInvGridCrafting.col*0.5f);

		_myNGuiInvGridCrafting.SetItemInSlot(slotNumber, _scrapStack);
		_myNGuiInvGridCrafting.OnItemAdded(slotNumber, _scrapStack);
		_myNGuiInvGridCrafting.StartCrafting();
	}

	/// <summary>
	/// Follows the same path as OnSelected but always takes the snapshot, passes _craftCount to
	/// default removal, and starts crafting if it is not already running; part-based recipes ignore
	/// _craftCount.
	/// </summary>
	public void CraftRecipe(Recipe _craftableRecipe, int _craftCount) {
		if(_myNGuiInvGridCrafting == null) return;
		if(_ngguiInvGridBag == null) return;

			_myNGuiInvGridCrafting.OutlineRecipe(_craftableRecipe);
			var bagItems = _ngguiInvGridBag.GetItemStack();
			var quickAccessItems = _ngguiInvGridQuickAccess.GetItemStack();
			var unitedItemStack = ItemStack.CreateArray(bagItems.Length + quickAccessItems.Length);
			for(int i = 0; i < unitedItemStack.Length; i++) {
				unitedItemStack[i] = i >= bagItems.Length ? quickAccessItems[i - bagItems.Length] : bagItems[i];
			}
			Recipe recipe = _craftableRecipe;
			
			if(!recipe.Equals(_myNGuiInvGridCrafting.GetCraftableRecipe(), true)) {
				MoveItemFromCraftingStationToBagOrBelt();
				_myNGuiInvGridCrafting.ClearItemStack();
				
				_myNGuiInvGridCrafting.SetSelectedRecipe(recipe);
				
				for(int i = 0; i < unitedItemStack.Length; i++) {
					unitedItemStack[i] = i >= bagItems.Length ? quickAccessItems[i - bagItems.Length] : bagItems[i];
				}
			}
			
			if(recipe.tooltip != null) {
				_gm.ShowTooltip(recipe.tooltip);
			}
			
			_myNGuiInvGridCrafting.SetSelectedRecipe(recipe);
			
			if(ItemClass.list[recipe.itemValueType].HasParts) {
				RemoveRecipeFromItemStackHasParts(recipe, unitedItemStack, bagItems, quickAccessItems);
			} else {
				float startTime = Time.realtimeSinceStartup;
				RemoveRecipeFromItemStackDefault(recipe, unitedItemStack, bagItems, quickAccessItems, _count: _craftCount);
				// Logs how many seconds the ingredient removal took.
				Log.Out(CompressorX.TextFilter.SmartCompress(296126) + (Time.realtimeSinceStartup - startTime));
			}

			if(!_myNGuiInvGridCrafting.IsCrafting()) {
				_myNGuiInvGridCrafting.StartCrafting();
			}
	}

	/// <summary>
	/// List-entry payload; constructors with fewer arguments set CanCraft to false, and the recipe
	/// to null and the name to empty where those are not given.
	/// </summary>
	private struct NButtonItem {
		public NButtonItemNames ButtonName;
		public string RecipeName;
		public Recipe CraftableRecipe;
		public bool CanCraft;

		public NButtonItem(NButtonItemNames _buttonName, string _recipeName, Recipe _recipe, bool _canCraft) {
			ButtonName = _buttonName;
			RecipeName = _recipeName;
			CraftableRecipe = _recipe;
			CanCraft = _canCraft;
		}

		public NButtonItem(NButtonItemNames _buttonName, string _recipeName, Recipe _recipe) {
			ButtonName = _buttonName;
			RecipeName = _recipeName;
			CraftableRecipe = _recipe;
			CanCraft = false;
		}

		public NButtonItem(NButtonItemNames _buttonName, string _recipeName) {
			ButtonName = _buttonName;
			RecipeName = _recipeName;
			CraftableRecipe = null;
			CanCraft = false;
		}

		public NButtonItem(NButtonItemNames _buttonName) {
			ButtonName = _buttonName;
			RecipeName = string.Empty;
			CraftableRecipe = null;
			CanCraft = false;
		}
	}

	private enum NButtonItemNames {
		NotCrafted = 0,
		Crafting = 1,
		Crafted = 2,
		ScrappingStation = 3,
		CraftingStation = 4,
		NonButton = 5,
	}

	/// <summary>
	/// Pairs a stack with its slot index before sorting so ResetItemStackPosition can put it back.
	/// </summary>
	private class IndexedItemStack {
		public int originalIndex = -1;
		public ItemStack itemStack; 
		public IndexedItemStack(int _originalIndex, ItemStack _itemStack) {
			originalIndex = _originalIndex;
			itemStack = _itemStack; 
		}
	}

	/// <summary>
	/// Orders by ascending count; stacks of equal count compare as 0, and List.Sort is not stable,
	/// so their order may change, but originalIndex still restores every slot.
	/// </summary>
	private class ItemStackComparer : IComparer<IndexedItemStack> {
		public int Compare(IndexedItemStack x, IndexedItemStack y) {
			if(x.itemStack.count == y.itemStack.count) {
				return 0;
			}
			if(x.itemStack.count > y.itemStack.count) {
				return 1;
			}
			return -1;
		}
	}

	private List<IndexedItemStack> _sortedStacks;

	/// <summary>
	/// Replaces each element with a clone (null becomes a clone of ItemStack.Empty) and reorders by
	/// count, so empty slots come first. For example, counts [5,0,2] become [0,2,5] with original
	/// indices [1,2,0]. The result is kept in _sortedStacks for the restore step.
	/// </summary>
	private void ItemStackInSortedOrder(ItemStack[] unitedItemStack) {
		_sortedStacks = new List<IndexedItemStack>(unitedItemStack.Length);
		for(int i = 0; i < unitedItemStack.Length; i++) {
			_sortedStacks.Add(new IndexedItemStack(i, unitedItemStack[i] != null ? unitedItemStack[i].Clone() : ItemStack.Empty.Clone()));
		}
		_sortedStacks.Sort( new ItemStackComparer() );
		
		for(int i = 0; i < unitedItemStack.Length; i++) {
			unitedItemStack[i] = _sortedStacks[i].itemStack;
		}
	}

	/// <summary>
	/// Must follow ItemStackInSortedOrder on an array of the same length, and clears _sortedStacks,
	/// so a second call without a new sort fails. Continuing the example, sorted counts changed to
	/// [0,1,4] are restored to [4,0,1].
	/// </summary>
	private void ResetItemStackPosition(ItemStack[] _unitedItemStack) {
		ItemStack[] _temp = ItemStack.Clone(_unitedItemStack);
		for(int i = 0; i < _sortedStacks.Count; i++) {
			_unitedItemStack[_sortedStacks[i].originalIndex] = _temp[i]; 
		}
		_sortedStacks = null;
	}

    public void RemoveRecipeFromItemStackDefault(Recipe craftableRecipe, ItemStack[] unitedItemStack, ItemStack[] bagItems, ItemStack[] quickAccessItems, int _count = 1)
    {
	    ItemStackInSortedOrder(unitedItemStack);


	    int count;
		// Holding LeftShift passes -1 to RemoveRecipeFromItemStack instead of _count.
		if(Input.GetKey(KeyCode.LeftShift)) {
			count = craftableRecipe.RemoveRecipeFromItemStack(unitedItemStack, -1);
		} else {
			count = craftableRecipe.RemoveRecipeFromItemStack(unitedItemStack, _count);
		}

	    ResetItemStackPosition(unitedItemStack);
	    
        // The first bagItems.Length entries go back to the bag and the rest to the quick-access
        // bar.
        _ngguiInvGridBag.SetContent(ItemStack.Clone(unitedItemStack, 0, bagItems.Length));
        _ngguiInvGridQuickAccess.SetContent(ItemStack.Clone(unitedItemStack, bagItems.Length, quickAccessItems.Length));

        int i = 0;
        foreach (var item in craftableRecipe.ingredients)
        {
            // Each ingredient is added multiplied by the returned count: an ingredient count of 2
            // with a returned count of 3 adds a stack of 6.
            int pos = _myNGuiInvGridCrafting.AddItemStackNoUpdate(new ItemStack(item.itemValue.Clone(), item.count * count));
            i++;
        }
		
        _myNGuiInvGridCrafting.SetContent(_myNGuiInvGridCrafting.GetItemStack());
        _myNGuiInvGridCrafting.SetSelectedRecipe(craftableRecipe);
		_myNGuiInvGridCrafting.UpdateCraftedItem(NGuiInvGridCrafting.UpdateCraftedItemReason.None);
    }

    public void RemoveRecipeFromItemStackHasParts(Recipe craftableRecipe, ItemStack[] unitedItemStack, ItemStack[] bagItems, ItemStack[] quickAccessItems)
    {
        // Works on a clone so the caller's array changes only in the copy-back loop below.
        ItemStack[] unitedItemStackTemp = ItemStack.Clone(unitedItemStack);
	    
	    ItemStackInSortedOrder(unitedItemStackTemp);
		
        int i = 0;
        foreach (var item in craftableRecipe.ingredients)
        {
            // The continue skips i++, so grid slot i counts only ingredients with a nonzero count.
            if(item.count == 0) continue;
            for(int j = 0; j < unitedItemStackTemp.Length; j++) {
                // Takes one unit from the first matching slot in ascending count order and puts it
                // in crafting slot i, clearing the slot when it reaches zero; with no match
                // nothing is added but i still advances.
                if (unitedItemStackTemp[j].itemValue.type == item.itemValue.type) {
                    int index0 = _myNGuiInvGridCrafting.AddItemStackNoUpdate(i, new ItemStack(unitedItemStackTemp[j].itemValue.Clone(), 1));
                    unitedItemStackTemp[j].count -= 1;
                    if (unitedItemStackTemp[j].count == 0) {
                        unitedItemStackTemp[j].Clear();
                    }
                    break;
                }
            }
            i++;
        }
	    
	    ResetItemStackPosition(unitedItemStackTemp);
	    
        for (int j = 0; j < unitedItemStackTemp.Length; j++)
        {
            unitedItemStack[j] = unitedItemStackTemp[j].Clone();
        }

        _ngguiInvGridBag.SetContent(ItemStack.Clone(unitedItemStack, 0, bagItems.Length));
        _ngguiInvGridQuickAccess.SetContent(ItemStack.Clone(unitedItemStack, bagItems.Length, quickAccessItems.Length));
        _myNGuiInvGridCrafting.UpdateContent();
		_myNGuiInvGridCrafting.UpdateCraftedItem(NGuiInvGridCrafting.UpdateCraftedItemReason.None);
    }

	public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack) {
		UpdatePlayerItems();
	}

	public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack) {
		UpdatePlayerItems();
	}

	/// <summary>
	/// Skips the rebuild if either inventory grid is missing, since the rebuild reads both.
	/// </summary>
	private void UpdatePlayerItems() {
		if( _ngguiInvGridBag == null || _ngguiInvGridQuickAccess == null ) return;
		
		RefreshCraftableItems();
	}
}
