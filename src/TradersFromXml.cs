/*
 * Reads trader definitions from XML into TraderInfo objects and a shared, name-keyed group table.
 * LoadTraderInfo hands the root to ParseNode. Each helper below reads an optional items_count
 * range, then passes its child nodes to ParseItems: a missing attribute means exactly one, and
 * "all" is stored as -1 for both bounds. An exception thrown anywhere here reaches LoadTraderInfo,
 * which logs it and returns false.
 */
using System;
using System.Xml;

public partial class TradersFromXml
{
	public static bool LoadTraderInfo(XmlFile xmlFile)
	{
		try
		{
			var element = xmlFile.XmlDoc.DocumentElement;
			if (element.ChildNodes.Count < 1)
			{
				throw new Exception("No element 'traders' found!");
			}

			ParseNode(element);
		}

		catch (Exception e)
		{
			Log.Error("Failed loading trader info XML ({0}): {1}", xmlFile.Filename, e.Message);
			Log.Error("traders.xml failed loading - our modding guide is online at http://modding.example/forums/showthread.php?22675");
			Log.Error(e.StackTrace);
			return false;
		}

		return true;
	}

	static void TraderInfoFromXml(TraderInfo traderInfo, XmlElement _element)
	{
		traderInfo.minCount = 1;
		traderInfo.maxCount = 1;
		if (_element.HasAttribute("items_count"))
		{
			string value = _element.GetAttribute("items_count");
			if (value == "all")
			{
				traderInfo.minCount = -1;
				traderInfo.maxCount = -1;
			}
			else
			{
				// Any value other than "all", such as a range, goes to Utils.ParseMinMaxCount to
				// fill both bounds.
				Utils.ParseMinMaxCount(_element.GetAttribute("items_count"), out traderInfo.minCount, out traderInfo.maxCount);
			}
		}

		ParseItems(traderInfo.Id.ToString(), _element.ChildNodes, traderInfo.traderItems, -1, -1);
	}

	static void TierItemGroupFromXml(TraderInfo traderInfo, XmlElement _element)
	{
		TraderInfo.TierItemGroup tierItemGroup = new TraderInfo.TierItemGroup();
		tierItemGroup.minCount = 1;
		tierItemGroup.maxCount = 1;
		if (_element.HasAttribute("items_count"))
		{
			string value = _element.GetAttribute("items_count");
			if (value == "all")
			{
				tierItemGroup.minCount = -1;
				tierItemGroup.maxCount = -1;
			}
			else
			{
				Utils.ParseMinMaxCount(_element.GetAttribute("items_count"), out tierItemGroup.minCount, out tierItemGroup.maxCount);
			}
		}

		// A tier must state its level range; without it the whole load fails.
		if (_element.HasAttribute("level"))
		{
			Utils.ParseMinMaxCount(_element.GetAttribute("level"), out tierItemGroup.minLevel, out tierItemGroup.maxLevel);
		}
		else
		{
			throw new Exception("Attribute 'level' in element 'tier' missing");
		}

		ParseItems(traderInfo.Id.ToString(), _element.ChildNodes, tierItemGroup.traderItems, -1, -1);
		// The tier is added to the trader only after its items are parsed, so a tier that fails
		// adds nothing.
		traderInfo.TierItemGroups.Add(tierItemGroup);
	}

	static void TraderItemGroupFromXml(XmlElement _element)
	{
		if (!_element.HasAttribute("name"))
		{
			throw new Exception("Attribute 'name' in element 'group' missing");
		}

		string key = _element.GetAttribute("name");
		// Names must be unique across the shared table, so a second definition throws instead of
		// replacing the first.
		if (TraderInfo.traderItemGroups.ContainsKey(key))
		{
			throw new Exception("Group already defined: " + key);
		}

		TraderInfo.TraderItemGroup traderItemGroup = new TraderInfo.TraderItemGroup();
		traderItemGroup.name = key;

		// The group is registered before its counts and items are read, so a later throw in this
		// method leaves the entry in the table.
		TraderInfo.traderItemGroups[key] = traderItemGroup;

		traderItemGroup.minCount = 1;
		traderItemGroup.maxCount = 1;
		if (_element.HasAttribute("items_count"))
		{
			string value = _element.GetAttribute("items_count");
			if (value == "all")
			{
				traderItemGroup.minCount = -1;
				traderItemGroup.maxCount = -1;
			}
			else
			{
				Utils.ParseMinMaxCount(_element.GetAttribute("items_count"), out traderItemGroup.minCount, out traderItemGroup.maxCount);
			}
		}

		ParseItems(traderItemGroup.name, _element.ChildNodes, traderItemGroup.items, -1, -1);
		// Each parsed item gets a link back to the group that owns it.
		for (int i = 0; i < traderItemGroup.items.Count; i++)
		{
			traderItemGroup.items[i].parentGroup = traderItemGroup;
		}
	}
}
