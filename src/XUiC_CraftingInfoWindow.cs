/*
 * Drives the crafting info panel for the selected recipe entry. The recipe list's RecipeChanged
 * event calls SetRecipe, which stores the entry, resets the craft count to 1 and marks the window
 * dirty; the craft count control's OnCountChanged also marks it dirty. On the next Update while
 * the group is shown, the dirty pass gives the recipe to the ingredient list and the action list,
 * shows or hides the workstation requirement line, then refreshes bindings, which GetBindingValue
 * answers from the stored recipe and count. SetCategory keeps the category list and the recipe
 * list on the same category.
 */
using UnityEngine;

/// <summary>
/// Carries the new amount raised by the craft count control's OnCountChanged event.
/// </summary>
public class OnCountChangedEventArgs : System.EventArgs
{
    public int Count { get; set; }
}

public class XUiC_CraftingInfoWindow : XUiC_InfoWindow
{
    /// <summary>
    /// Read from recipeEntry at the start of each dirty pass, so it stays null whenever no entry is
    /// selected.
    /// </summary>
    private Recipe recipe;
    /// <summary>
    /// Amount to craft; it multiplies the recipe time in the craftingTime binding and is reset to 1
    /// by every SetRecipe call.
    /// </summary>
    private int craftingCount;
    private XUiC_RecipeEntry recipeEntry;
    private XUiController ingredientEntries;
    private XUiController craftCountLine;
    private XUiController personalAvailLabel;
    private XUiController craftCountLabel;
    private XUiController craftingTime;
    private XUiController workstationLine;
    private XUiController workstationLine2;
    private XUiController workstationRequirementLabel;
    private XUiC_IngredientList ingredientList;
    private XUiC_CategoryList categoryList;
    private XUiC_ItemActionList itemActions;
    private XUiC_RecipeList recipeList;
    private XUiC_InfoWindow genericInfo;
    private XUiC_ItemInfoWindow itemInfo;
    private XUiC_RecipeCraftCount craftCount;
    /// <summary>
    /// Tint and sprite pairs filled by ParseAttribute; Update picks the "has" pair or the "no" pair
    /// for workstationLine2 depending on whether the tool grid meets the recipe's requirement.
    /// </summary>
    private Color hasReqColor;
    private Color noReqColor;
    private string hasReqSprite;
    private string noReqSprite;

    public override void Init()
    {
        base.Init();
        this.ingredientEntries = base.GetChildById("ingredientEntries");
        this.craftCountLine = base.GetChildById("craftCountLine");
        this.personalAvailLabel = base.GetChildById("personalAvail");
        this.craftCountLabel = base.GetChildById("craftCount");
        this.craftingTime = base.GetChildById("craftingTime");
        this.workstationLine = base.GetChildById("workstationLine");
        this.workstationLine2 = base.GetChildById("workstationLine2");
        this.workstationRequirementLabel = base.GetChildById("workstationRequirementLabel");

        this.itemActions = (XUiC_ItemActionList)base.GetChildById("itemActions");
        
        // The craft count control is looked up among this window's own children, while the recipe
        // list and the category list below are looked up across the whole window group.
        this.craftCount = base.GetChildByType<XUiC_RecipeCraftCount>();
        if (this.craftCount != null)
        {
            // Count changes only store the value and mark the window dirty; the work happens in
            // the next Update.
            this.craftCount.OnCountChanged += new XUiEvent_OnCountChanged(this.CraftCount_OnCountChanged);
        }

        this.recipeList = this.windowGroup.Controller.GetChildByType<XUiC_RecipeList>();
        if (this.recipeList != null)
        {
            this.recipeList.RecipeChanged += new XUiEvent_RecipeChangedEventHandler(this.RecipeList_RecipeChanged);
        }

        this.categoryList = this.windowGroup.Controller.GetChildByType<XUiC_CategoryList>();
        this.ingredientList = base.GetChildByType<XUiC_IngredientList>();
    }

    /// <summary>
    /// Stores the count so the next dirty pass recomputes the crafting time binding.
    /// </summary>
    private void CraftCount_OnCountChanged(XUiController _sender, OnCountChangedEventArgs _e)
    {
        this.craftingCount = _e.Count;
        this.IsDirty = true;
    }

    public override void Deselect()
    {
        // Clears only the entry's highlight; recipeEntry stays stored, so the panel keeps showing
        // it.
        if(this.recipeEntry != null)
        this.recipeEntry.Selected = false;
    }

    /// <summary>
    /// Each list is set only if it is not already on that category, so a list that already matches
    /// is left alone; a missing list is skipped.
    /// </summary>
    public void SetCategory(string category)
    {
        if (this.categoryList != null)
        {
            if (this.categoryList.GetCategory() != category)
            {
                this.categoryList.SetCategory(category);
            }
        }
        if (this.recipeList != null)
        {
            if (this.recipeList.GetCategory() != category)
            {
                this.recipeList.SetCategory(category);
            }
        }
    }

    public override void Update(float _dt)
    {
        // Returns before base.Update, so nothing runs, and a dirty flag waits, while the group is
        // hidden.
        if (!this.windowGroup.isShowing)
        {
            return;
        }
        base.Update(_dt);

        if (this.IsDirty)
        {
            if (this.genericInfo == null)
            {
                this.genericInfo = (XUiC_InfoWindow)XUi.Instance.FindWindowGroupByName("genericInfo").GetChildById("windowInfo");
            }
            if(this.itemInfo == null)
            {
                this.itemInfo = (XUiC_ItemInfoWindow)XUi.Instance.FindWindowGroupByName("genericInfo").GetChildById("windowItemInfo");
            }
            this.recipe = this.recipeEntry == null ? null : this.recipeEntry.Recipe;
            bool hasRecipe = !(this.recipe == null);

            // With no recipe, the generic info window is shown, but only if the item info window
            // is not already visible.
            if(this.genericInfo != null && !hasRecipe)
            {
                if (!(this.itemInfo.ViewComponent.IsVisible))
                {
                    this.genericInfo.ViewComponent.IsVisible = true;
                }
            }

            // Stops before clearing IsDirty, so the pass runs again on later frames and bindings
            // are not refreshed.
            if (this.ingredientEntries == null)
            {
                return;
            }
            XUiV_Sprite ingredientEntriesView = this.ingredientEntries.ViewComponent as XUiV_Sprite;
            XUiV_Label craftCountLineView = this.craftCountLine.ViewComponent as XUiV_Label;
            XUiV_Sprite personalAvailView = this.personalAvailLabel.ViewComponent as XUiV_Sprite;
            XUiV_Label craftCountLabelView = this.craftCountLabel.ViewComponent as XUiV_Label;
            XUiV_Label craftingTimeView = this.craftingTime.ViewComponent as XUiV_Label;
            if (this.ingredientList != null)
            {
                this.ingredientList.Recipe = this.recipe;
            }

            // Crafting actions when a recipe is selected, plain item actions otherwise; the entry
            // is passed either way and may be null.
            this.itemActions.SetCraftingActionList((!hasRecipe) ? XUiC_ItemActionList.ItemActionListTypes.Item : XUiC_ItemActionList.ItemActionListTypes.Crafting, this.recipeEntry);

            XUiC_WorkstationToolGrid toolGrid = this.windowGroup.Controller.GetChildByType<XUiC_WorkstationToolGrid>();
            // Set only when every condition below holds; otherwise the check after the block hides
            // the workstation line.
            bool workstationShown = false;
            if (toolGrid != null && this.recipeEntry != null && this.recipeEntry.Recipe != null)
            {
                // A craftingToolType of 0 means the recipe gets no workstation line.
                if (this.recipeEntry.Recipe.craftingToolType != 0)
                {
                    workstationShown = true;
                    this.workstationLine.ViewComponent.IsVisible = true;
                    ItemClass toolClass = ItemClass.GetForId(this.recipeEntry.Recipe.craftingToolType);
                    string workstationName = string.Empty;
                    if (toolClass != null)
                    {
                        // Blocks take their name from Block.list at the item's id; other items use
                        // their own localized name.
                        if (toolClass.IsBlock())
                        {
                            workstationName = Block.list[toolClass.Id].GetLocalizedBlockName();
                        }
                        else
                        {
                            workstationName = toolClass.GetLocalizedItemName();
                        }
                        // Fallback format, used only when the localization key is missing; {0}
                        // receives the workstation name.
                        string format = "[DEA50CFF]Workstation\nRequirements:\n[ffffffff]{0}";
                        if (Localization.dictionary.ContainsKey("xuiRecipeWorkstationReq"))
                        {
                            format = Localization.Get("xuiRecipeWorkstationReq", string.Empty);
                        }
                        ((XUiV_Label)this.workstationRequirementLabel.ViewComponent).Text = string.Format(format, workstationName);
                        // The tool grid decides whether the requirement is met, which selects the
                        // tint and sprite pair set by ParseAttribute.
                        if (toolGrid.HasRequirement(this.recipeEntry.Recipe))
                        {
                            ((XUiV_Sprite)this.workstationLine2.ViewComponent).Color = this.hasReqColor;
                            ((XUiV_Sprite)this.workstationLine2.ViewComponent).SpriteName = this.hasReqSprite;
                        }
                        else
                        {
                            ((XUiV_Sprite)this.workstationLine2.ViewComponent).Color = this.noReqColor;
                            ((XUiV_Sprite)this.workstationLine2.ViewComponent).SpriteName = this.noReqSprite;
                        }
                    }
                }
            }
            if (!workstationShown)
            {
                this.workstationLine.ViewComponent.IsVisible = false;
            }
            // Pulls every bound field through GetBindingValue before the dirty flag is cleared.
            this.RefreshBindings(false);
            this.IsDirty = false;
        }
    }

    public override bool GetBindingValue(ref string value, BindingItem binding)
    {
        // The nested negated comparisons act as a switch on the field name; a null or unknown name
        // returns false, meaning the field is not handled here.
        string fieldName = binding.FieldName;
        if (fieldName != null)
        {
            if (!(fieldName == "recipetitle"))
            {
                if (!(fieldName == "recipeicon"))
                {
                    if (!(fieldName == "recipeicontint"))
                    {
                        if (!(fieldName == "headericon"))
                        {
                            if (!(fieldName == "itemdescription"))
                            {
                                if (!(fieldName == "craftingTime"))
                                {
                                    return false;
                                }
                                value = "";
                                if (this.recipe != null)
                                {
                                    float recipeCraftTime = XUiM_Recipes.GetRecipeCraftTime(this.recipe);
                                    // Equals the recipe time times the count: a 10 second recipe
                                    // crafted 3 times gives 10*2+10 = 30 seconds.
                                    float totalTime = recipeCraftTime * (this.craftingCount - 1) + recipeCraftTime;
                                    // The added 0.5 makes the integer truncation in
                                    // GetTimeStringFromSeconds round to the nearest second: 29.6
                                    // becomes 30.1, then 30.
                                    value = this.GetTimeStringFromSeconds(totalTime + 0.5f);
                                }
                                return true;
                            }
                            else
                            {
                                string descriptionText = string.Empty;
                                if (this.recipe != null)
                                {
                                    ItemClass itemClass = ItemClass.GetForId(this.recipe.itemValueType);
                                    if (itemClass != null)
                                    {
                                        if (itemClass.IsBlock())
                                        {
                                            // Block descriptions come from Block.list indexed by
                                            // itemValueType; a key missing from the dictionary
                                            // leaves the description empty.
                                            string key = Block.list[this.recipe.itemValueType].DescriptionKey;
                                            if (Localization.dictionary.ContainsKey(key))
                                            {
                                                descriptionText = Localization.Get(key, string.Empty);
                                            }
                                        }
                                        else
                                        {
                                            string itemDescriptionKey = itemClass.GetItemDescriptionKey();
                                            if (Localization.dictionary.ContainsKey(itemDescriptionKey))
                                            {
                                                descriptionText = Localization.Get(itemDescriptionKey, string.Empty);
                                            }
                                        }
                                    }
                                }
                                value = descriptionText;
                                return true;
                            }
                        }
                        else
                        {
                            // Shows the category list's current sprite, and only while a recipe is
                            // selected.
                            value = ((this.recipe == null) ? string.Empty : this.categoryList.CurrentCategorySpriteName);
                            return true;
                        }
                    }
                    else
                    {
                        // White is the default when there is no recipe or no item class; Color32
                        // components are bytes, so white formats as "255,255,255,255".
                        Color32 color = Color.white;
                        if (this.recipe != null)
                        {
                            ItemClass itemClass = ItemClass.GetForId(this.recipe.itemValueType);
                            if (itemClass != null)
                            {
                                color = itemClass.CustomIconTint;
                            }
                        }
                        value = string.Format("{0},{1},{2},{3}", new object[]
                        {
                color.r,
                color.g,
                color.b,
                color.a
                        });
                        return true;
                    }
                }
                else
                {
                    value = ((this.recipe == null) ? string.Empty : this.recipe.GetIcon());
                    return true;
                }
            }
            else
            {
                // The localized recipe name is upper-cased; with no recipe the title is empty.
                value = ((this.recipe == null) ? string.Empty : Localization.Get(this.recipe.GetName(), string.Empty).ToUpper());
                return true;
            }
        }
        return false;
    }

    private string GetTimeStringFromSeconds(float totalSec)
    {
        string format = Localization.Get("xuiRecipeTime", string.Empty);
        // Truncating division gives whole minutes and the remainder gives whole seconds, each
        // padded to two digits: 125.3 seconds gives "02" and "05".
        int minutes = (int)(totalSec / 60f);
        string arg = minutes.ToString("0").PadLeft(2, '0');
        int seconds = (int)(totalSec % 60f);
        return string.Format(format, arg, seconds.ToString("0").PadLeft(2, '0'));
    }

    public void SetRecipe(XUiC_RecipeEntry _recipeEntry)
    {
        this.recipeEntry = _recipeEntry;
        if (this.craftCount != null)
        {
            // Every new selection starts at a count of 1, and the value is taken back from the
            // control rather than assumed.
            this.craftCount.Count = 1;
            this.craftingCount = this.craftCount.Count;
        }
        else
        {
            this.craftingCount = 1;
        }
        this.IsDirty = true;
    }

    private void RecipeList_RecipeChanged(Recipe _recipe, XUiC_RecipeEntry _recipeEntry)
    {
        // Makes this panel visible only while its group is showing; the entry is stored either
        // way.
        if (this.WindowGroup.isShowing)
        {
            this.ViewComponent.IsVisible = true;
        }
        // Only the entry is used; the recipe passed with the event is ignored, because Update
        // reads the recipe from the entry.
        this.SetRecipe(_recipeEntry);
    }

    public override bool ParseAttribute(string attribute, string value, XUiController _parent)
    {
        // The base class gets the first chance at every attribute; only those it does not handle
        // reach the four workstation-line keys below.
        if (base.ParseAttribute(attribute, value, _parent))
        {
            return true;
        }

        switch (attribute)
        {
            case "line_availcolor":
                this.hasReqColor = Utils.ParseColor32(value);
                return true;
            case "line_noavailcolor":
                this.noReqColor = Utils.ParseColor32(value);
                return true;
            case "line_availsprite":
                this.hasReqSprite = value;
                return true;
            case "line_noavailsprite":
                this.noReqSprite = value;
                return true;
        }

        // Any other attribute is reported as not handled.
        return false;
    }

    public void RefreshRecipe()
    {
        // Only asks the craft count control to recalculate its maximum count; the window's own
        // state is not marked dirty.
        if (craftCount != null)
        {
            craftCount.CalculateMaxCount();
        }
    }
}
