/*
 * Spreads a recipe's ingredients over the entry rows found at Init. Setting Recipe only flags a
 * change, and the next Update gives ingredient n to entry n and null to each surplus entry. With 5
 * entries and 3 ingredients, entries 0 to 2 are filled and 3 to 4 are cleared. Ingredients beyond
 * the entry count are not shown, and a null recipe clears every entry.
 */
using System.Collections.Generic;
using System.Linq;
/*
 * XUiController class for our IngredientEntryList.
 * Extended from XUiController class for conveniance.
 */
public class XUiC_IngredientList : XUiController
{
    // Instances for our Ingredient Entries (xUiC_IngredientEntry).
    private List<XUiController> IngredientEntries = new List<XUiController>();
    // Current recipe.
    private Recipe m_Recipe;
    // Variable to set isDirty for reconfigure.
    private bool changed = false;
    // Recipe Setter
    public Recipe Recipe
    {
        get
        {
            return this.m_Recipe;
        }
        set
        {
            this.m_Recipe = value;
            // The entries are filled in Update, not here, so several assignments in one frame
            // update the rows only once.
            changed = true;
        }
    }
    // Inits
    public override void Init()
    {
        base.Init();
        // The children are gathered once, so rows added later never receive ingredients.
        XUiController[] childrenByType = base.GetChildrenByType<XUiC_IngredientEntry>();
        for (var i = 0; i < childrenByType.Length; i++){
            if (childrenByType[i] != null)
            {
                this.IngredientEntries.Add(childrenByType[i]);
            }
        }
    }
    // Update
    public override void Update(float _dt)
    {
        if (this.changed){
            if(this.m_Recipe != null){
                int EntryCount = this.IngredientEntries.Count;
                int IngCount = this.m_Recipe.ingredients.Count;
                for (int n = 0; n < EntryCount; n++){
                    if (this.IngredientEntries[n] is XUiC_IngredientEntry entry){
                        // m_Recipe is already set when this runs, which each entry's Ingredient
                        // setter needs, because it reads the recipe through its parent.
                        if (n < IngCount)
                            entry.Ingredient = this.m_Recipe.ingredients[n];
                        else
                            entry.Ingredient = null;
                    }
                }
            }
            else{
                for (int i = 0, size = this.IngredientEntries.Count; i < size; i++){
                    if (this.IngredientEntries[i] is XUiC_IngredientEntry entry){
                        entry.Ingredient = null;
                    }
                }
            }
            // The flag is cleared after the pass, so unchanged frames do not touch the entries.
            changed = false;
        }
        base.Update(_dt);
    }
}
