using System;
using System.Xml;

/// <summary>
/// Creates an item-class entry for each non-null block with an id from 1 up to, but not including,
/// Block.ItemsStartHere. Each entry copies the block's id, name and stack size and is stored in
/// ItemClass.list under that id before Init runs.
/// </summary>
public class ItemClassesFromXml
{
    public static void CreateItemsFromBlocks()
    {
        for (int i = 1; i < Block.ItemsStartHere; i++)
        {
            if (Block.list[i] != null)
            {
                ItemClassBlock itemClassBlock = new ItemClassBlock();
                itemClassBlock.SetId(Block.list[i].blockID);
                itemClassBlock.SetName(Block.list[i].GetBlockName());
                itemClassBlock.Stacknumber = new DataItem<int>(Block.list[i].Stacknumber);
                ItemClass.list[itemClassBlock.Id] = itemClassBlock;
                itemClassBlock.Init();
            }
        }
    }

    /// <summary>
    /// Reads items.xml: <items> <item id="1" name=".."> <property .../> <property class="Action0">
    /// ... </property> </item> </items>. An item's type is Block.ItemsStartHere + its id.
    /// </summary>
    public static bool CreateItems(XmlFile _xmlFile)
    {
        try
        {
            XmlElement root = _xmlFile.XmlDoc.DocumentElement;
            if (root.ChildNodes.Count < 1)
            {
                throw new Exception("No element <items> found!");
            }
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element || node.Name != "item")
                {
                    continue;
                }
                XmlElement element = (XmlElement)node;
                int type = Block.ItemsStartHere + int.Parse(element.GetAttribute("id"));
                string name = element.GetAttribute("name");
                if (ItemClass.GetForId(type) != null || ItemClass.GetItemClass(name) != null)
                {
                    throw new Exception("Item id or name used twice: " + name);
                }
                ItemClass itemClass = new ItemClass();
                itemClass.SetId(type);
                itemClass.SetName(name);
                itemClass.Properties = DynamicProperties.Parse(element);
                itemClass.Init();
            }
        }
        catch (Exception ex)
        {
            Log.Error("Cannot load XML for items: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
            Log.Error(ex.StackTrace);
            return false;
        }
        return true;
    }
}
