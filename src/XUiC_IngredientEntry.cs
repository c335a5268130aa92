/*
 * Shows one ingredient row of a recipe. The parent XUiC_IngredientList assigns Ingredient, which
 * caches the material category and sets a private dirty flag. The next Update then refreshes the
 * bindings and shows the row. The bindings give the name or material category, the icon, the
 * amount on hand from a workstation grid or the player inventory, and the cost scaled by the craft
 * count. Init needs a XUiC_RecipeCraftCount in the window group, whose changes also mark the row
 * dirty.
 */
using System;
using UnityEngine;
/*
 * XUiController class for our Ingredient Entry.
 * Extended from XUiController class for conveniance.
 */
public class XUiC_IngredientEntry : XUiController
{
    /// <summary>
    /// Forge category of the ingredient's material, used as the weight key in a material grid and
    /// as the localization suffix; null is stored as empty.
    /// </summary>
    private string materialCategory = string.Empty;
    private ItemStack m_Ingredient;
    /// <summary>
    /// A private flag, separate from the base IsDirty, that is read only by this class's Update.
    /// </summary>
    private bool isDirty;
    private bool isMaterialRecipe;
    private XUiV_Sprite itemIconSprite;
    private XUiV_Label itemNameLabel;
    private XUiV_Label itemCountLabel;
    private XUiV_Label itemCostLabel;
    private XUiC_RecipeCraftCount recipeCraftCount;
    public ItemStack Ingredient
    {
        get
        {
            return this.m_Ingredient;
        }
        set
        {
            this.m_Ingredient = value;
            // The parent must be a XUiC_IngredientList with its Recipe already set, because a
            // non-null ingredient reads the recipe's material flag through it.
            if (this.m_Ingredient != null)
            {
                this.isMaterialRecipe = ((XUiC_IngredientList)this.parent).Recipe.materialBasedRecipe;
                ItemClass itemClass = ItemClass.GetForId(this.m_Ingredient.itemValue.type);
                if (itemClass != null)
                {
                    this.materialCategory = itemClass.MadeOfMaterial.ForgeCategory;
                    if (this.materialCategory == null)
                        this.materialCategory = string.Empty;
                }
            }
            // Set even for null, so a cleared row also rebinds to blank strings.
            this.isDirty = true;
        }
    }

    public override void Init()
    {
        base.Init();
        XUiController childById = GetChildById("ItemIcon");
        if (childById != null)
            this.itemIconSprite = (childById.ViewComponent as XUiV_Sprite);
        childById = GetChildById("itemName");
        if (childById != null)
            this.itemNameLabel = (childById.ViewComponent as XUiV_Label);
        childById = GetChildById("itemcount");
        if (childById != null)
            this.itemCountLabel = (childById.ViewComponent as XUiV_Label);
        childById = GetChildById("itemcost");
        if (childById != null)
            this.itemCostLabel = (childById.ViewComponent as XUiV_Label);
        this.recipeCraftCount = (this.windowGroup.Controller.GetChildByType<XUiC_RecipeCraftCount>());
        // Handles craft-count changes by rebinding, so the cost stays equal to the per-item count
        // times the new count.
        this.recipeCraftCount.OnCountChanged += this.OnCraftCountChanged;
        this.isDirty = false;
    }

    public override bool GetBindingValue(ref string value, BindingItem binding)
    {   
        bool hasEntry = (this.m_Ingredient != null);
        switch(binding.FieldName)
        {
            case "materialcategory":
                string cat = "";
                // Material recipes show the category: the localized "lblMaterial" plus category
                // text when that key exists, otherwise the category with its first letter
                // upper-cased. Other recipes show the localized item name.
                if(hasEntry && this.isMaterialRecipe){
                    cat = XUi.UppercaseFirst(this.materialCategory);
                    if(Localization.dictionary.ContainsKey("lblMaterial"+this.materialCategory))
                        cat = Localization.Get("lblMaterial"+this.materialCategory, "");
                }
                value = hasEntry ? (!this.isMaterialRecipe ? Localization.Get(ItemClass.GetForId(this.m_Ingredient.itemValue.type).GetItemName(), "") : cat) : "";
                return true;
            case "icon":
                value = hasEntry ? ItemClass.GetForId(this.m_Ingredient.itemValue.type).GetIconName() : "";
                return true;
            case "itemcount":
                // Takes the amount on hand from the first source found: the summed weight of the
                // category in a material input grid, shown without decimals, then the item count
                // in a workstation input grid, then the player inventory.
                XUiC_WorkstationMaterialInputGrid workstationMaterialInputGrid = this.windowGroup.Controller.GetChildByType<XUiC_WorkstationMaterialInputGrid>();
                if(workstationMaterialInputGrid != null){
                    value = hasEntry ? workstationMaterialInputGrid.GetWeight(this.materialCategory).ToString("0") : "";
                }
                else{
                    XUiC_WorkstationInputGrid workstationInputGrid = this.windowGroup.Controller.GetChildByType<XUiC_WorkstationInputGrid>();
                    if(workstationInputGrid != null){
                        value = hasEntry ? workstationInputGrid.GetItemCount(this.m_Ingredient.itemValue).ToString() : "";
                    }
                    else{
                        value = hasEntry ? XUi.Instance.PlayerInventory.GetItemCount(this.m_Ingredient.itemValue, false, -1, false).ToString() : "";
                    }
                }
                return true;
            case "itemcost":
                // Per-craft count times craft count, for example 3 per item with a count of 4
                // gives "12".
                value = hasEntry ? (this.m_Ingredient.count * this.recipeCraftCount.Count).ToString() : "";
                return true;
        }
        return false;
    }

    private void OnCraftCountChanged(XUiController _sender, OnCountChangedEventArgs _e)
    {
        this.isDirty = true;
    }

    public override void Update(float _dt)
    { 
        // Bindings are refreshed before base.Update, and the row is shown even when its ingredient
        // is null.
        if(this.isDirty){
            this.RefreshBindings(false);
            this.ViewComponent.IsVisible = true;
            this.isDirty = false;
        }
        base.Update(_dt);
    }
}
