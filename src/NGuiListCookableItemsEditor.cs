/*
 * Provides an editor list for writing the recipes of one crafting area. It shows the area's
 * recipes whose tool type matches the current utensil, plus a "<new item>" placeholder. Selecting
 * an entry first writes the grid contents back into the previously selected recipe, then loads the
 * new recipe's ingredients, output, utensil and craft time into the grids. A utensil change resets
 * the selection and reloads both the list and the slot layout. Crafting-grid edits mark the entry
 * red, and setting the output creates or updates a recipe. The save button registers the listed
 * recipes with CraftingManager, skipping duplicates, writes them to the user mod recipes file and
 * whitens the entries on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NGuiListCookableItemsEditor : NGuiList, INGuiButtonOnClick, IInvGridChangedListener
{
  private const string NEW_ITEM_NAME = "<new item>";

  public Transform InvGridCraftingGrid;
  public Transform InvGridCraftedItemGrid;
  public Transform InvGridUtensilGrid;
  public Transform OutputLabel;
  public Transform edtCraftTime;
  public Transform BtnSave;
  public string CraftingArea = "campfire";

  NGuiInvGrid CraftingGridRef = null;
  NGuiInvGrid CraftedItemGridRef = null;
  NGuiInvGrid UtensilGridRef = null;

  UIInput CraftTime;
  UILabel Output;
  UIGrid UtensilGrid;

  /// <summary>
  /// Backing list for the display. userData is the Recipe being edited, or null for the
  /// placeholder, so edits change the recipe objects in place.
  /// </summary>
  List<NGuiListItem> Recipes;
  Recipe currentRecipe;
  /// <summary>
  /// -1 means no entry is selected; the code treats index 0 as the new-item placeholder.
  /// </summary>
  int idx = -1;
  /// <summary>
  /// Starts as None, so until a utensil is placed, only recipes whose tool type equals None's type
  /// are listed.
  /// </summary>
  ItemValue craftingTool = ItemValue.None;

  protected override void Awake()
  {
    base.Awake();

    if (InvGridCraftingGrid != null)
    {
      CraftingGridRef = InvGridCraftingGrid.GetComponent<NGuiInvGrid>();
      CraftingGridRef.AddChangeListener(this);
      // The "PlayerGrids" child holds the slot objects that updateUtensilPosition shows or hides
      // for each utensil.
      UtensilGrid = InvGridCraftingGrid.transform.FindChild("PlayerGrids").GetComponent<UIGrid>();
    }
    if (InvGridCraftedItemGrid != null)
    {
      CraftedItemGridRef = InvGridCraftedItemGrid.GetComponent<NGuiInvGrid>();
      CraftedItemGridRef.AddChangeListener(this);
    }
    if (InvGridUtensilGrid != null)
    {
      UtensilGridRef = InvGridUtensilGrid.GetComponent<NGuiInvGrid>();
      UtensilGridRef.AddChangeListener(this);
    }
    if(BtnSave != null)
    {
      // Registering as the click delegate sends the save button to NGuiButtonOnClick.
      if(BtnSave.GetComponent<NGuiButtonOnClickHandler>() != null)
      {
        BtnSave.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
      }
    }
    if(edtCraftTime != null)
    {
      if(edtCraftTime.GetComponent<UIInput>() != null)
      {
        CraftTime = edtCraftTime.GetComponent<UIInput>();
      }
    }
    if(OutputLabel != null)
    {
      if(OutputLabel.GetComponent<UILabel>() != null)
      {
        Output = OutputLabel.GetComponent<UILabel>();
      }
    }
  }

  protected void OnEnable()
  {
    GetRecipeList ();
    // The layout runs as a coroutine because the slot objects may not exist yet when the list is
    // enabled.
    StartCoroutine (updateUtensilPosition ());
  }
  protected void GetRecipeList(){
    Recipe[] allRecipes = CraftingManager.GetAllRecipes ();
    Recipes = new List<NGuiListItem>();
    foreach(Recipe r in allRecipes){
      if (r.craftingArea != CraftingArea)
      {
        continue;
      }
      if (r == null || craftingTool == null || r.craftingToolType != craftingTool.type)
      {
        continue;
      }
      NGuiListItem item = new NGuiListItem(r.GetName(), Color.white);
      item.userData = r;
      Recipes.Add(item);
    }
    updateContent ();
  }

  protected void OnDisable()
  {
  }

  void updateContent(){
    // An empty list still gets a placeholder (null userData), so index 0 always exists below.
    if(Recipes.Count == 0){
      Recipes.Add(new NGuiListItem(NEW_ITEM_NAME, Color.yellow));
    }
    // Texts are refreshed from the recipes, because setting the output item changes a recipe's
    // name.
    foreach(NGuiListItem item in Recipes){
      if (item.userData != null)
      {
        item.text = ((Recipe)item.userData).GetName();
      }
    }
    // If the first entry holds a recipe, a fresh placeholder is inserted. For example, after a new
    // recipe is attached to the old placeholder, that entry shows the recipe's name and a new
    // "<new item>" is added.
    if (Recipes[0].userData != null)
    {
      if(Recipes[0].text.Equals(NEW_ITEM_NAME) == false)
      {
        Recipes.Insert(0,new NGuiListItem(NEW_ITEM_NAME,Color.yellow));
      }
    }
    Recipes.Sort( delegate(NGuiListItem a, NGuiListItem b){
        return a.text.CompareTo(b.text);
    });
    SetContent(Recipes.ToArray());
    int i = 0;
    // After the rebuild, the current recipe is found again by reference, so the selection follows
    // it to its sorted position.
    while(currentRecipe != null && i < Recipes.Count){
      if(Recipes[i].userData == currentRecipe){
        idx = i;
        Select(idx);
        break;
      }
      i++;
    }

  }

  void updateRecipe()
  {
    // Nothing is written back for the placeholder or when no recipe is loaded.
    if (idx <= 0)
    {
      return;
    }
    if(currentRecipe == null){
      return;
    }
    //clear out existing recipe
    currentRecipe.ingredients.Clear();
    CraftingGrid craftingGrid = new CraftingGrid(CraftingGridRef.GetItemStack (),CraftingGridRef.col,CraftingGridRef.row);
    int i = 0;
    // Ingredients are replaced by every non-empty crafting slot, in slot order, using the grid's
    // own stack objects.
    foreach (ItemStack _itemStack in CraftingGridRef.GetItemStack ())
    {
      if(!_itemStack.IsEmpty()){
        Vector2i pos = craftingGrid.IdxToGridPos(i);
        currentRecipe.ingredients.Add(_itemStack);
      }
      i++;
    }
    // The tool type is overwritten only by a non-empty utensil, and the craft time only when its
    // text parses as a float; otherwise the old values stay.
    if(!craftingTool.Equals(null) && !craftingTool.IsEmpty()){
      currentRecipe.craftingToolType = craftingTool.type;
    }
    if(CraftTime.value.Length > 0){
      float craftTime = 0f;
      bool result = Utils.TryParseFloat(CraftTime.value,out craftTime);
      if(result){
        currentRecipe.craftingTime = craftTime;
      }
    }
  }

	protected override void OnSelected(int _idx, string _text)
	{
    if (CraftingGridRef == null)
    {
      return;
    }

    if (CraftedItemGridRef == null)
    {
      return;
    }

    if (UtensilGridRef == null)
    {
      return;
    }

    if(_idx < 0 || _idx >= content.Length){
      return;
    }

    // The grid contents are written into the previously selected recipe before idx and
    // currentRecipe switch to the new entry.
    updateRecipe ();

    idx = _idx;
    currentRecipe = (Recipe)content[idx].userData;
    CraftingGridRef.ClearItemStack ();
    CraftedItemGridRef.ClearItemStack ();
    // Selecting the placeholder leaves both grids empty, ready for a new recipe.
    if (content [idx].userData == null) {
      return;
    }

    CraftingGridRef.ClearItemStack ();
    foreach(ItemStack _itemStack in ((Recipe)content[idx].userData).ingredients){
      CraftingGridRef.AddItemStackAllOrNone(_itemStack);
    }

    CraftingGridRef.UpdateContent ();
    // The output slot shows the recipe's item type with its count, and the utensil slot shows one
    // item of the recipe's tool type.
    CraftedItemGridRef.SetContent (new ItemStack[1]{new ItemStack (new ItemValue(currentRecipe.itemValueType, false), currentRecipe.count)});
    UtensilGridRef.SetContent (new ItemStack[1]{new ItemStack (new ItemValue(currentRecipe.craftingToolType, false), 1)});

    CraftTime.value = currentRecipe.craftingTime.ToString ();
    Output.text = Localization.Get(ItemClass.GetForId(currentRecipe.itemValueType).Name,string.Empty);

	}

  #region IInvGridChangedListener implementation

  public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
  {
    _OnInvGridItemRemovedOrAdded(_invGrid);
  }


  public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
  {
    _OnInvGridItemRemovedOrAdded(_invGrid);
  }


  private void _OnInvGridItemRemovedOrAdded(NGuiInvGrid _invGrid)
  {
    if (CraftingGridRef == null || CraftedItemGridRef == null)
    {
      return;
    }
    // A utensil change drops the current selection, takes the first slot's item as the tool,
    // re-lays out the grid and reloads the list. Because idx is now -1, the checks below then
    // return.
    if(_invGrid == UtensilGridRef)
    {
      currentRecipe = null;
      idx = -1;
      CraftingGridRef.ClearItemStack();
      CraftedItemGridRef.ClearItemStack();
      ItemStack[] utensilStacks = UtensilGridRef.GetItemStack();
      if(utensilStacks != null && utensilStacks.Length > 0)
      {
        craftingTool = utensilStacks[0].itemValue;
      }

      StartCoroutine (updateUtensilPosition ());
      GetRecipeList ();
    }
    if (idx < 0)
    {
      return;
    }

    // A crafting-grid edit marks the entry red as unsaved; a successful save turns it white again.
    if (_invGrid == CraftingGridRef)
    {
      content[idx].color = Color.red;
      content[idx].uiLabel.color = content[idx].color;
    }

    // A non-empty output slot defines the recipe. At index 0, a new Recipe is attached to the
    // placeholder, and updateContent then renames it, re-sorts it and adds a new placeholder.
    if (_invGrid == CraftedItemGridRef) {
      ItemStack _itemStack = CraftedItemGridRef.GetItemStack () [0];
      if(_itemStack.IsEmpty () == false){
        Recipe r = null;
        if (idx == 0)
        {
          r = new Recipe ();
          Recipes [0].userData = r;
        } else {
          r = (Recipe)content [idx].userData;
        }
        currentRecipe = r;
        Output.text = Localization.Get (ItemClass.GetForId(_itemStack.itemValue.type).Name,string.Empty);
        r.itemValueType = _itemStack.itemValue.type;
        r.count = _itemStack.count;
        r.craftingArea = CraftingArea;
        content [idx].color = Color.red;
        updateContent ();
      }
    }

  }

  #endregion

  /// <summary>
  /// The coroutine waits one frame at a time until the slot objects exist. It then picks a layout
  /// from the utensil's item name: campfire, frying pan and grill get a 2x2 grid with four slots
  /// shown, the forge gets 1x1 with one slot, and any other tool gets 1x1 with none shown. At least
  /// four child slots must exist.
  /// </summary>
  IEnumerator updateUtensilPosition(){
    while (UtensilGrid.transform.childCount == 0) {
      yield return new WaitForEndOfFrame ();
      //wait until the slots are created
    }
    string tool = string.Empty;
    if(craftingTool.type != 0){
      tool = ItemClass.GetForId (craftingTool.type).GetItemName ();
    }
    if (tool.Equals(CraftRefs.ToolCampfire)) {
      CraftingGridRef.row = 2;
      CraftingGridRef.col = 2;
      UtensilGrid.maxPerLine = 2;
      UtensilGrid.transform.GetChild (0).gameObject.SetActive (true);
      UtensilGrid.transform.GetChild (1).gameObject.SetActive (true);
      UtensilGrid.transform.GetChild (2).gameObject.SetActive (true);
      UtensilGrid.transform.GetChild (3).gameObject.SetActive (true);
      UtensilGrid.transform.localPosition = Vector3.zero;
    } else if (tool.Equals (CraftRefs.ToolForge)) {
      CraftingGridRef.row = 1;
      CraftingGridRef.col = 1;
      UtensilGrid.maxPerLine = 2;
      UtensilGrid.transform.GetChild (0).gameObject.SetActive (true);
      UtensilGrid.transform.GetChild (1).gameObject.SetActive (false);
      UtensilGrid.transform.GetChild (2).gameObject.SetActive (false);
      UtensilGrid.transform.GetChild (3).gameObject.SetActive (false);
      UtensilGrid.transform.localPosition = new Vector3 (71.0f,-45.0f,0.0f);
    } else if (tool.Equals (CraftRefs.ToolFryingPan)) {
      CraftingGridRef.row = 2;
      CraftingGridRef.col = 2;
      UtensilGrid.maxPerLine = 2;
      UtensilGrid.transform.GetChild (0).gameObject.SetActive (true);
      UtensilGrid.transform.GetChild (1).gameObject.SetActive (true);
      UtensilGrid.transform.GetChild (2).gameObject.SetActive (true);
      UtensilGrid.transform.GetChild (3).gameObject.SetActive (true);
      UtensilGrid.transform.localPosition = Vector3.zero;
    } else if (tool.Equals (CraftRefs.ToolGrill)) {
      CraftingGridRef.row = 2;
      CraftingGridRef.col = 2;
      UtensilGrid.maxPerLine = 2;
      UtensilGrid.transform.GetChild (0).gameObject.SetActive (true);
      UtensilGrid.transform.GetChild (1).gameObject.SetActive (true);
      UtensilGrid.transform.GetChild (2).gameObject.SetActive (true);
      UtensilGrid.transform.GetChild (3).gameObject.SetActive (true);
      UtensilGrid.transform.localPosition = new Vector3 (0,0,0);
    } else {
      CraftingGridRef.row = 1;
      CraftingGridRef.col = 1;
      UtensilGrid.maxPerLine = 2;
      UtensilGrid.transform.GetChild (0).gameObject.SetActive (false);
      UtensilGrid.transform.GetChild (1).gameObject.SetActive (false);
      UtensilGrid.transform.GetChild (2).gameObject.SetActive (false);
      UtensilGrid.transform.GetChild (3).gameObject.SetActive (false);
      UtensilGrid.transform.localPosition = Vector3.zero;
    }
    UtensilGrid.Reposition ();
  }
  /// <summary>
  /// Pending edits are committed first, then the area's recipes for this tool are cleared and
  /// re-added from the list. Entries with no ingredients are skipped unless they are wildcard forge
  /// recipes.
  /// </summary>
  public void NGuiButtonOnClick (Transform _t){
    updateRecipe ();
    CraftingManager.ClearCraftAreaRecipes (CraftingArea, craftingTool);
    foreach(NGuiListItem listItem in content){
      if (listItem.userData == null)
      {
        continue;
      }
      Recipe found = (Recipe)listItem.userData;
      if (found.ingredients.Count == 0 && found.wildcardForgeCategory == false)
      {
        continue;
      }

      bool existsAlready = false;

      // duplicate search
      foreach (Recipe existing in CraftingManager.GetAllRecipes())
      {
        if (found.ingredients.Count != existing.ingredients.Count)
        {
          continue;
        }
        if (found.craftingArea != existing.craftingArea)
        {
          continue;
        }
        if((found.craftingToolType != existing.craftingToolType))
        {
          continue;
        }
        if((found.craftingTime != existing.craftingTime))
        {
          continue;
        }
        if((found.GetName() != existing.GetName()))
        {
          continue;
        }

        bool isEqual = true;

        // Both lists have the same length at this point, so indexing found.ingredients by
        // existing's count stays in range.
        for (int i = 0; i < existing.ingredients.Count; i++)
        {
          if (!found.ingredients[i].Equals(existing.ingredients[i]))
          {
            isEqual = false;
            break;
          }
        }
        if (isEqual)
        {
          existsAlready = true;
          break;
        }
      }
      if (existsAlready)
      {
        continue;
      }

      CraftingManager.AddRecipe(found);
    }

    bool saved = RecipesFromXml.SaveRecipes (Utils.GetGameDir(ModPaths.USER_PATH_MODS) + ModPaths.FILE_RECIPES);
    // Only a successful write turns the recipe entries white; the placeholder keeps its colour.
    if(saved)
    foreach(NGuiListItem listItem in Recipes){
      if(listItem.userData != null) {
        listItem.color = Color.white;
        listItem.uiLabel.color = listItem.color;
      }
    }

  }
}
