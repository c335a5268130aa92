/*
 * Writes every recipe from CraftingManager to an XML file. Each recipe becomes an element with
 * name, count and scrapable attributes, plus tooltip, workstation and tool when set. Ingredient
 * elements are nested inside it, followed by an optional wildcard marker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;




public class RecipesFromXml
{
    /// <summary>
    /// Reads recipes.xml in the form SaveRecipes writes, plus craft_time, craft_exp_gain,
    /// unlock_exp_gain and material_based; an ingredient "wildcardForge" or "wildcardCampfire"
    /// marks a wildcard recipe.
    /// </summary>
    public static bool LoadRecipies(XmlFile _xmlFile)
    {
        try
        {
            XmlElement root = _xmlFile.XmlDoc.DocumentElement;
            if (root.ChildNodes.Count < 1)
            {
                throw new Exception("No element <recipes> found!");
            }
            CraftingManager.ClearAllRecipes();
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element || node.Name != "recipe")
                {
                    continue;
                }
                XmlElement element = (XmlElement)node;
                Recipe recipe = new Recipe();
                string name = element.GetAttribute("name");
                recipe.itemValueType = RecipesFromXml.itemType(name);
                recipe.count = element.HasAttribute("count") ? int.Parse(element.GetAttribute("count")) : 1;
                recipe.scrapable = element.HasAttribute("scrapable") && bool.Parse(element.GetAttribute("scrapable"));
                recipe.tooltip = element.HasAttribute("tooltip") ? element.GetAttribute("tooltip") : null;
                recipe.craftingArea = element.GetAttribute("workstation");
                recipe.craftingToolType = element.HasAttribute("tool") ? RecipesFromXml.itemType(element.GetAttribute("tool")) : 0;
                recipe.craftingTime = element.HasAttribute("craft_time") ? Utils.ParseFloat(element.GetAttribute("craft_time")) : 1f;
                recipe.craftExpGain = element.HasAttribute("craft_exp_gain") ? int.Parse(element.GetAttribute("craft_exp_gain")) : 0;
                recipe.unlockExpGain = element.HasAttribute("unlock_exp_gain") ? int.Parse(element.GetAttribute("unlock_exp_gain")) : 0;
                recipe.materialBasedRecipe = element.GetAttribute("material_based") == "true";
                foreach (XmlNode child in element.ChildNodes)
                {
                    if (child.NodeType != XmlNodeType.Element || child.Name != "ingredient")
                    {
                        continue;
                    }
                    string ingredient = ((XmlElement)child).GetAttribute("name");
                    if (ingredient == "wildcardForge")
                    {
                        recipe.wildcardForgeCategory = true;
                    }
                    else if (ingredient == "wildcardCampfire")
                    {
                        recipe.wildcardCampfireCategory = true;
                    }
                    else
                    {
                        string count = ((XmlElement)child).GetAttribute("count");
                        recipe.AddIngredient(new ItemValue(RecipesFromXml.itemType(ingredient), false), (count.Length > 0) ? int.Parse(count) : 1);
                    }
                }
                CraftingManager.AddRecipe(recipe);
            }
        }
        catch (Exception ex)
        {
            Log.Error("Cannot load XML for recipes: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
            Log.Error(ex.StackTrace);
            return false;
        }
        return true;
    }

    private static int itemType(string _name)
    {
        ItemClass itemClass = ItemClass.GetItemClass(_name);
        if (itemClass == null)
        {
            throw new Exception("Unknown item '" + _name + "'");
        }
        return itemClass.Id;
    }

    public static bool SaveRecipes(string _filename)
    {
        StreamWriter streamWriter;
        // The StreamWriter constructor overwrites any existing file.
        streamWriter = new StreamWriter(_filename);
        try
        {
        streamWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
        streamWriter.WriteLine("<recipes>");
        foreach (Recipe recipe in CraftingManager.GetAllRecipes())
        {
            string nameAttribute = " name=\"" + SecurityElement.Escape(recipe.GetName()) + "\"";
            string countAttribute = " count=\"" + recipe.count + "\"";
            // The bool is written through ToString, so it appears as "True" or "False".
            string scrapableAttribute = " scrapable=\"" + recipe.scrapable + "\"";
            string tooltipAttribute = (recipe.tooltip == null) ? string.Empty : (" tooltip=\"" + SecurityElement.Escape(recipe.tooltip) + "\"");
            // A tool id of 0 means no tool, so the attribute is left out; otherwise the id is
            // written as the item name.
            string toolAttribute = (recipe.craftingToolType == 0) ? string.Empty : (" tool=\"" + ItemClass.GetForId(recipe.craftingToolType).GetItemName() + "\"");
            string workstationAttribute = (recipe.craftingArea == null || recipe.craftingArea.Length <= 0) ? string.Empty : (" workstation=\"" + SecurityElement.Escape(recipe.craftingArea) + "\"");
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
        }
        finally
        {
        streamWriter.Close();
        }
        // The method returns true whenever it finishes without throwing.
        return true;
    }
}
