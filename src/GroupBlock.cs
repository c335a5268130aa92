/*
 * A named group of items for the creative menu, kept in Data/Groups/<file>:
 *   <group name="Building"> <item name="stone"/> <item name=""/> ... </group>
 * An empty name is an empty slot. Changing a slot marks the group to be saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class GroupBlock
{
	public string name;

	public List<ItemValue> items = new List<ItemValue>();

	public bool bDirty;

	private string fileName;

	/// <summary>
	/// Reads the group file; the list has at least _cols * _rows slots.
	/// </summary>
	public static GroupBlock FromXml(string _fileName, int _cols, int _rows)
	{
		GroupBlock group = new GroupBlock();
		group.fileName = _fileName;
		XmlDocument doc = new XmlDocument();
		doc.Load(GroupBlock.path(_fileName));
		group.name = doc.DocumentElement.GetAttribute("name");
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			if (node.NodeType == XmlNodeType.Element && node.Name == "item")
			{
				group.items.Add(ItemClass.GetItem(((XmlElement)node).GetAttribute("name")));
			}
		}
		while (group.items.Count < _cols * _rows)
		{
			group.items.Add(ItemValue.None.Clone());
		}
		return group;
	}

	private static string path(string _fileName)
	{
		return Utils.GetGameDir("Data") + "/Groups/" + _fileName;
	}

	/// <summary>
	/// Puts the item into slot _idx (an empty item clears it).
	/// </summary>
	public void AddBlock(ItemValue _itemValue, int _idx)
	{
		while (this.items.Count <= _idx)
		{
			this.items.Add(ItemValue.None.Clone());
		}
		this.items[_idx] = _itemValue.Clone();
		this.bDirty = true;
	}

	public void SaveToFile()
	{
		using (StreamWriter sw = File.CreateText(GroupBlock.path(this.fileName)))
		{
			sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			sw.WriteLine("<group name=\"" + System.Security.SecurityElement.Escape(this.name) + "\">");
			foreach (ItemValue itemValue in this.items)
			{
				ItemClass itemClass = ItemClass.GetForId(itemValue.type);
				sw.WriteLine("\t<item name=\"" + ((itemClass != null) ? itemClass.GetItemName() : string.Empty) + "\"/>");
			}
			sw.WriteLine("</group>");
		}
		this.bDirty = false;
	}
}
