/*
 * Reads loot.xml into LootContainer.lootList and the loot placeholders:
 *   <lootcontainers>
 *     <lootgroup name="groupFood"> <item name="canBeans" count="1,2" prob="1"/> </lootgroup>
 *     <lootcontainer id="1" count="1,3" size="6,3" sound_open=".." sound_close=".." open_time="1">
 *       <item name="drinkWater" count="1" prob="2"/> <item group="groupFood"/> </lootcontainer>
 *     <lootplaceholder name="cntRandomLoot"> <block name="cntCrate"/> </lootplaceholder>
 *   </lootcontainers>
 * A group entry adds the group's items; groups come before the containers using them.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class LootFromXml
{
	public static bool LoadLootContainers(XmlFile _xmlFile)
	{
		try
		{
			XmlElement root = _xmlFile.XmlDoc.DocumentElement;
			if (root.ChildNodes.Count < 1)
			{
				throw new Exception("No element <lootcontainers> found!");
			}
			Dictionary<string, List<LootContainer.LootEntry>> groups = new Dictionary<string, List<LootContainer.LootEntry>>();
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				XmlElement element = (XmlElement)node;
				switch (element.Name)
				{
					case "lootgroup":
						groups[element.GetAttribute("name")] = LootFromXml.parseItems(element, groups);
						break;
					case "lootcontainer":
						LootContainer container = new LootContainer();
						container.id = int.Parse(element.GetAttribute("id"));
						if (LootContainer.lootList[container.id] != null)
						{
							throw new Exception("Loot container " + container.id + " is defined twice");
						}
						if (element.HasAttribute("count"))
						{
							Utils.ParseMinMaxCount(element.GetAttribute("count"), out container.minCount, out container.maxCount);
						}
						if (element.HasAttribute("size"))
						{
							int x, y;
							Utils.ParseMinMaxCount(element.GetAttribute("size"), out x, out y);
							container.size = new Vector2i(x, y);
						}
						container.soundOpen = element.HasAttribute("sound_open") ? element.GetAttribute("sound_open") : null;
						container.soundClose = element.HasAttribute("sound_close") ? element.GetAttribute("sound_close") : null;
						if (element.HasAttribute("open_time"))
						{
							container.openTime = Utils.ParseFloat(element.GetAttribute("open_time"));
						}
						container.itemsToSpawn = LootFromXml.parseItems(element, groups);
						LootContainer.lootList[container.id] = container;
						break;
					case "lootplaceholder":
						BlockValue placeholder = LootFromXml.block(element.GetAttribute("name"));
						foreach (XmlNode child in element.ChildNodes)
						{
							if (child.NodeType == XmlNodeType.Element && child.Name == "block")
							{
								LootContainer.lootPlaceholderMap.Add(placeholder.type, LootFromXml.block(((XmlElement)child).GetAttribute("name")));
							}
						}
						break;
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for loot: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}

	private static BlockValue block(string _name)
	{
		BlockValue blockValue = Block.GetBlockValue(_name);
		if (blockValue.type == 0)
		{
			throw new Exception("Unknown block '" + _name + "'");
		}
		return blockValue;
	}

	private static List<LootContainer.LootEntry> parseItems(XmlElement _element, Dictionary<string, List<LootContainer.LootEntry>> _groups)
	{
		List<LootContainer.LootEntry> entries = new List<LootContainer.LootEntry>();
		foreach (XmlNode node in _element.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element || node.Name != "item")
			{
				continue;
			}
			XmlElement item = (XmlElement)node;
			if (item.HasAttribute("group"))
			{
				List<LootContainer.LootEntry> group;
				if (!_groups.TryGetValue(item.GetAttribute("group"), out group))
				{
					throw new Exception("Unknown loot group '" + item.GetAttribute("group") + "'");
				}
				entries.AddRange(group);
				continue;
			}
			LootContainer.LootEntry entry = new LootContainer.LootEntry();
			entry.item = ItemClass.GetItem(item.GetAttribute("name"));
			if (entry.item.IsEmpty())
			{
				throw new Exception("Unknown item '" + item.GetAttribute("name") + "'");
			}
			if (item.HasAttribute("count"))
			{
				Utils.ParseMinMaxCount(item.GetAttribute("count"), out entry.minCount, out entry.maxCount);
			}
			if (item.HasAttribute("prob"))
			{
				entry.prob = Utils.ParseFloat(item.GetAttribute("prob"));
			}
			entries.Add(entry);
		}
		return entries;
	}
}
