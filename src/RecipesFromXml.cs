/*
 * Writes every recipe from CraftingManager to an XML file. Each recipe becomes an element with
 * name, count and scrapable attributes, plus tooltip, workstation and tool when set. Ingredient
 * elements are nested inside it, followed by an optional wildcard marker.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;




public class RecipesFromXml
{
    public static bool SaveRecipes(string _filename)
    {
        StreamWriter streamWriter;
        // The StreamWriter constructor overwrites any existing file.
        streamWriter = new StreamWriter(_filename);
        streamWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
        streamWriter.WriteLine("<recipes>");
        foreach (Recipe recipe in CraftingManager.GetAllRecipes())
        {
            string nameAttribute = " name=\"" + recipe.GetName() + "\"";
            string countAttribute = " count=\"" + recipe.count + "\"";
            // The bool is written through ToString, so it appears as "True" or "False".
            string scrapableAttribute = " scrapable=\"" + recipe.scrapable + "\"";
            string tooltipAttribute = (recipe.tooltip == null) ? string.Empty : (" tooltip=\"" + recipe.tooltip + "\"");
            // A tool id of 0 means no tool, so the attribute is left out; otherwise the id is
            // written as the item name.
            string toolAttribute = (recipe.craftingToolType == 0) ? string.Empty : (" tool=\"" + ItemClass.GetForId(recipe.craftingToolType).GetItemName() + "\"");
            string workstationAttribute = (recipe.craftingArea == null || recipe.craftingArea.Length <= 0) ? string.Empty : (" workstation=\"" + recipe.craftingArea + "\"");
            // Attributes are written in the order name, count, scrapable, tooltip, workstation,
            // tool.
            streamWriter.WriteLine(string.Format("\t<recipe{0}{1}{2}{3}{4}{5}>", new object[]
            {
                nameAttribute,
                countAttribute,
                scrapableAttribute,
                tooltipAttribute,
                workstationAttribute,
                toolAttribute
            }));
            using (List<ItemStack>.Enumerator enumerator = recipe.ingredients.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ItemStack ingredient = enumerator.Current;
                    // Ingredients are skipped when they are null, have no item value, or have an
                    // id that does not resolve to an item class.
                    if (ingredient != null && ingredient.itemValue != null && ItemClass.GetForId(ingredient.itemValue.type) != null)
                    {
                        streamWriter.Write("\t\t");
                        streamWriter.Write(string.Concat(new object[]
                        {
                            "<ingredient name=\"",
                            ItemClass.GetForId(ingredient.itemValue.type).GetItemName(),
                            "\" count=\"",
                            ingredient.count,
                            "\" />"
                        }));
                        streamWriter.WriteLine(string.Empty);
                    }
                }
            }
            // The wildcard marker comes after the real ingredients and has no count.
            if (recipe.wildcardForgeCategory)
            {
                streamWriter.Write("\t\t");
                streamWriter.Write("<ingredient name=\"wildcardForge\" />");
                streamWriter.WriteLine(string.Empty);
            }
            streamWriter.WriteLine("\t</recipe>");
        }
        streamWriter.WriteLine("</recipes>");
        streamWriter.Flush();
        streamWriter.Close();
        // The method returns true whenever it finishes without throwing.
        return true;
    }
}
