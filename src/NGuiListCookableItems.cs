/*
 * Shows the recipes the player can make right now at one crafting area, using the utensil in the
 * utensil grid. The list listens to the crafting, bag, quick-access and utensil grids, and any add
 * or remove triggers a rebuild. A rebuild totals the item counts across those grids and the
 * dragged item, keeps recipes that match the area and the tool type, and shows their sorted names,
 * in green when CraftingManager.AlreadyCraftedList has them. Selecting a name moves one set of
 * ingredients from the bag and quick access into the crafting grid and selects that recipe on the
 * grid. AddRecipe records a recipe as crafted and recolours its entry.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class NGuiListCookableItems : NGuiList, IInvGridChangedListener
{
  public Transform InvGridCraftingGrid;
  public Transform InvGridBag;
  public Transform InvGridQuickAccess;
  public Transform InvGridUtensil;
  public string CraftingArea = "campfire";
	// audio
	public AudioClip ClickItemSound;

	NGuiListCraftableItems CraftingListRef = null;
	NGuiInvGridCampfire CraftingGridRef = null;
  NGuiInvGridCampfire UtensilGridRef = null;
	NGuiInvGrid BagGridRef = null;
	NGuiInvGrid QuickAccessGridRef = null;
  GameManager myGameManager;

	Color greenColor = Color.green;
	Color whiteColor = Color.white;
  	Color yellowColor = new Color(225.0f/255.0f,1.0f,0.4862745f,255.0f/255.0f);
	/// <summary>
	/// sortedList and recipesByName are rebuilt from scratch on every refresh. recipesByName also
	/// acts as the guard that keeps only the first recipe found for each name.
	/// </summary>
	List<string> sortedList = new List<string>();
	Dictionary<string, Recipe> recipesByName = new Dictionary<string, Recipe>();
  public HashSet<string> AlreadyCraftedList = new HashSet<string>();

  protected override void Awake()
  {
    base.Awake();

    // The GameManager is looked up once here; AddRecipe uses it to award experience and OnSelected
    // uses it to show tooltips.
    myGameManager = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));

    if (NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting) != null)
    {
      Transform transCraft;
      if ((transCraft = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting).Find("CraftingList")) != null)
      {
        CraftingListRef = transCraft.GetComponent<NGuiListCraftableItems>();
      }
    }

    // Each grid that is assigned gets this list as a change listener, so every item added or
    // removed in it ends in onBagOrQuickAccessChanged. The inspector transform must carry the
    // named component, because the result is used without a null check.
    if (InvGridCraftingGrid != null)
    {
      CraftingGridRef = InvGridCraftingGrid.GetComponent<NGuiInvGridCampfire>();
      CraftingGridRef.AddChangeListener(this);
    }
    if (InvGridBag != null)
    {
      BagGridRef = InvGridBag.GetComponent<NGuiInvGrid>();
      BagGridRef.AddChangeListener(this);
    }
    if (InvGridQuickAccess != null)
    {
      QuickAccessGridRef = InvGridQuickAccess.GetComponent<NGuiInvGrid>();
      QuickAccessGridRef.AddChangeListener(this);
    }
    if (InvGridUtensil != null)
    {
      UtensilGridRef = InvGridUtensil.GetComponent<NGuiInvGridCampfire>();
      UtensilGridRef.AddChangeListener(this);
    }
    IsLocalized = true;
  }

  /*
   * Update the cookableitems when it is shown
   */
  protected void OnEnable()
  {
    // The list is rebuilt each time it becomes visible, so inventory changes made while it was
    // hidden show up.
    updateCookableItems();
  }

  public void UpdateCookableItems()
  {
    updateCookableItems();
  }

  protected void updateCookableItems()
  {
    // Nothing happens without a utensil grid. Only the utensil's first slot decides the tool; if
    // it has no slots, ItemValue.None is used, so only recipes whose tool type equals None's type
    // can appear.
    if (UtensilGridRef != null)
    {
      ItemStack[] craftingToolSlots = UtensilGridRef.GetItemStack();
      if (craftingToolSlots.Length > 0)
      {
        updateCookableItems(craftingToolSlots[0].itemValue);
      }
      else
      {
        updateCookableItems(ItemValue.None.Clone());
      }
    }
  }

  protected void updateCookableItems(ItemValue craftingTool)
  {
    // Counts are keyed by ItemValue, so stacks of the same value add up across slots and grids;
    // for example, 3 in the bag plus 2 in quick access gives 5. Empty slots add entries as well.
    Dictionary<ItemValue, int> itemValueCountMapping = new Dictionary<ItemValue, int>();

    foreach (ItemStack itemStack in CraftingGridRef.GetItemStack())
    {
      if (itemValueCountMapping.ContainsKey(itemStack.itemValue) == true)
      {
        itemValueCountMapping[itemStack.itemValue] += itemStack.count;
      }
      else
      {
        itemValueCountMapping[itemStack.itemValue] = itemStack.count;
      }
    }

    foreach (ItemStack itemStack in BagGridRef.GetItemStack())
    {
      if (itemValueCountMapping.ContainsKey(itemStack.itemValue) == true)
      {
        itemValueCountMapping[itemStack.itemValue] += itemStack.count;
      }
      else
      {
        itemValueCountMapping[itemStack.itemValue] = itemStack.count;
      }
    }

    foreach (ItemStack itemStack in QuickAccessGridRef.GetItemStack())
    {
      if (itemValueCountMapping.ContainsKey(itemStack.itemValue) == true)
      {
        itemValueCountMapping[itemStack.itemValue] += itemStack.count;
      }
      else
      {
        itemValueCountMapping[itemStack.itemValue] = itemStack.count;
      }
    }

    // The stack currently held by drag-and-drop is counted too, so an ingredient lifted with the
    // mouse still counts as available.
    if (NGuiDragAndDropItemRoot.item != null)
    {
      ItemStack itemStack = NGuiDragAndDropItemRoot.item.GetItemStack();
      if (itemValueCountMapping.ContainsKey(itemStack.itemValue) == true)
      {
        itemValueCountMapping[itemStack.itemValue] += itemStack.count;
      }
      else
      {
        itemValueCountMapping[itemStack.itemValue] = itemStack.count;
      }
    }

    sortedList.Clear();
  	recipesByName.Clear();

    foreach (Recipe recipe in CraftingManager.GetRecipes())
    {
      // The mapping is empty only when the crafting, bag and quick-access grids report no slots at
      // all and nothing is being dragged; the list then ends up empty.
      if (itemValueCountMapping.Count == 0)
      {
        break;//quickfix
      }
      // A recipe must match CraftingArea and the exact tool type. When several recipes share a
      // name, only the first craftable one is kept.
      if (recipesByName.ContainsKey(recipe.GetName()) == false && recipe.craftingArea.Equals(CraftingArea) && recipe.craftingToolType == craftingTool.type)
      {
        if (recipe.CanBeCraftedWith(itemValueCountMapping) == true)
        {
      	  sortedList.Add(recipe.GetName());
          recipesByName.Add(recipe.GetName(), recipe);
        }
      }
    }

    // Entries are ordered by the recipe name with the default string comparer, not by any
    // localized text.
    sortedList.Sort();
  	List<NGuiListItem> listItems = new List<NGuiListItem>();
  	for (int i = 0; i < sortedList.Count; i++) {
      string name = sortedList[i];
      // userData carries the crafted flag as a bool; AddRecipe later sets it to true on the
      // matching entry.
      bool alreadyCrafted = CraftingManager.AlreadyCraftedList.Contains(name);
  		Recipe recipe = recipesByName[name];
      if(recipe.craftingArea.Equals(CraftingArea)){
    	  NGuiListItem tmpItem = new NGuiListItem(name, alreadyCrafted ? greenColor : whiteColor);
        tmpItem.userData = alreadyCrafted;
    	  listItems.Add(tmpItem);
      }
    }

    SetContent(listItems.ToArray());
  }

  /// <summary>
  /// Experience (unlockExpGain) is awarded only the first time a name enters the crafted set. The
  /// matching entry is then found by its localized text or its raw name, because the list is
  /// localized, and only the first match turns green. If the recipe is not listed, only the crafted
  /// set changes.
  /// </summary>
  public void AddRecipe(Recipe _r)
  {
    String recipeName = _r.GetName();
    if(!CraftingManager.AlreadyCraftedList.Contains(recipeName)){
      CraftingManager.AlreadyCraftedList.Add(recipeName);
      myGameManager.World.GetLocalPlayer().AddExp(_r.unlockExpGain);
    }

    for (int i = 0; i < content.Length; i++) {
      if (content[i].text.Equals(Localization.Get(recipeName, string.Empty)) || content[i].text.Equals(recipeName)) {
        content[i].color = greenColor;
        if (content[i].uiLabel) {
          content[i].uiLabel.color = greenColor;
        }
        content[i].userData = true;
        break;
      }
    }
  }

  /// <summary>
  /// Each non-empty crafting slot is offered to the bag first and then to quick access, with the
  /// NoUpdate variant. The crafting grid is cleared whatever the transfer result, and both grids
  /// are redrawn once at the end.
  /// </summary>
  protected void putItemsBackInBagAndQuickAccess()
  {
    foreach (ItemStack _itemStackDestination in CraftingGridRef.GetItemStack())
    {
      ItemStack _itemStack = _itemStackDestination;
      if (_itemStack.IsEmpty() == false)
      {
        NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(BagGridRef, QuickAccessGridRef, ref _itemStack);
      }
    }
    CraftingGridRef.ClearItemStack();
    BagGridRef.UpdateContent();
    QuickAccessGridRef.UpdateContent();
  }

	protected override void OnSelected(int _idx, string _text)
	{
    // Selection is ignored until the crafting and bag grids are wired.
    if (CraftingGridRef == null)
    {
      return;
    }

    if (BagGridRef == null)
    {
      return;
    }

    if (ClickItemSound != null)
    {
      AudioSource audioSource = NGUITools.PlaySound(ClickItemSound);
    }

		// Several recipes can share a display name. The first one that CanCraft reports as
		// craftable at least once from the combined bag and quick-access stacks is used.
		Recipe[] recipes = CraftingManager.GetRecipes(_text);
		if (recipes.Length == 0)
		{
			return ;
		}

		ItemStack[] bagItemStacks = BagGridRef.GetItemStack();
		ItemStack[] quickAccessItemStacks = QuickAccessGridRef.GetItemStack();
		// The combined array holds the bag first, then quick access. For example, with 20 bag and
		// 8 quick slots, index 23 maps to quick-access slot 3.
		ItemStack[] bagAndQuickAccessItemStacks = ItemStack.CreateArray(bagItemStacks.Length + quickAccessItemStacks.Length);
    for (int j = 0; j < bagAndQuickAccessItemStacks.Length; j++)
    {
      bagAndQuickAccessItemStacks[j] = j >= bagItemStacks.Length ? quickAccessItemStacks[j - bagItemStacks.Length] : bagItemStacks[j];
    }

    Recipe recipe = null;
    for (int i = 0; i < recipes.Length; i++)
    {
      if (recipes[i].CanCraft(bagAndQuickAccessItemStacks) > 0)
      {
        recipe = recipes[i];
        break;
      }
    }

    // When nothing is craftable, the ingredients go back, the crafting grid is reset to four empty
    // inputs, and the selection is cleared.
    if (recipe == null)
	  {
      putItemsBackInBagAndQuickAccess();
      CraftingGridRef.SetInput(new ItemStack[]{ItemStack.Empty.Clone(), ItemStack.Empty.Clone(), ItemStack.Empty.Clone(), ItemStack.Empty.Clone()});
      CraftingGridRef.SetSelectedRecipe(null);
      return ;
    }

    if (recipe.tooltip != null)
    {
      myGameManager.ShowTooltip(recipe.tooltip);
    }

    // Choosing a different recipe first returns what is in the crafting grid and rebuilds the
    // combined array from the refreshed grids. Choosing the same recipe again keeps the current
    // inputs and stacks one more set on top.
    if (recipe.Equals(CraftingGridRef.GetCraftableRecipe(), true) == false)
    {
      putItemsBackInBagAndQuickAccess();
      for (int j = 0; j < bagAndQuickAccessItemStacks.Length; j++)
      {
        bagAndQuickAccessItemStacks[j] = j >= bagItemStacks.Length ? quickAccessItemStacks[j - bagItemStacks.Length] : bagItemStacks[j];
      }
    }
    int removeRecipeFromItemStack = recipe.RemoveRecipeFromItemStack(bagAndQuickAccessItemStacks);

    // The combined array is split back at bagItemStacks.Length, so each grid gets back exactly its
    // own slot range.
    BagGridRef.SetContent(ItemStack.Clone(bagAndQuickAccessItemStacks, 0, bagItemStacks.Length));
    QuickAccessGridRef.SetContent(ItemStack.Clone(bagAndQuickAccessItemStacks, bagItemStacks.Length, quickAccessItemStacks.Length));
    ItemStack[] input = ItemStack.Clone(CraftingGridRef.GetItemStack());//original itemstack

    // Each ingredient goes to the first slot that is either empty in the input copy, where the
    // whole ingredient stack is placed, or whose type in the live grid matches, where its count is
    // added. For example, a grid of [meat x1, empty] plus a meat x1 ingredient gives meat x2 in
    // slot 0.
    for (int j = 0; j < recipe.ingredients.Count; j++)
    {
      for (int i = 0; i < CraftingGridRef.GetItemStack().Length; i++)
      {
        if(input[i].itemValue.type.Equals(ItemValue.None.type))
        {
          input[i] = recipe.ingredients[j];
          break;
        }
        else if (CraftingGridRef.GetItemStack()[i].itemValue.type.Equals(recipe.ingredients[j].itemValue.type)) {
            input[i].count += recipe.ingredients[j].count;
            break;
        }
      }
    }

    CraftingGridRef.SetInput(ItemStack.Clone(input));

    CraftingGridRef.SetSelectedRecipe(recipe);
    if(CraftingManager.AlreadyCraftedList.Contains(ItemClass.GetForId(recipe.itemValueType).GetItemName()))
    {
      CraftingGridRef.SetSelectedRecipe(recipe);
    }

    // The bag and quick-access contents have changed, so the list is rebuilt to show what is still
    // craftable.
    updateCookableItems();
	}

  #region IInvGridChangedListener implementation

  public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
  {
    onBagOrQuickAccessChanged();
  }


  public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
  {
    onBagOrQuickAccessChanged();
  }

  protected void onBagOrQuickAccessChanged()
  {
    // The list refreshes only once the bag, quick-access and utensil grids are all wired.
    if (BagGridRef == null || QuickAccessGridRef == null || UtensilGridRef == null)
    {
      return;
    }

    updateCookableItems();
  }

#endregion
}
