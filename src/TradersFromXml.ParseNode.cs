/*
 * The elements of traders.xml:
 *   <traders currency_item="casinoCoin">
 *     <trader_item_groups> <group name=".." items_count="1,3"> <item .../> </group> </trader_item_groups>
 *     <trader_info id="1" reset_interval="3" min_inventory="10" max_inventory="20"
 *                  min_items_swapped="2" max_items_swapped="5" player_owned="false" rentable="false">
 *       <trader_items items_count="all"> <item name=".." count="1,5" quality="1,3"/> <item group=".."/> </trader_items>
 *       <tier_items level="1,10" items_count="1"> <item .../> </tier_items>
 *     </trader_info>
 *   </traders>
 * Groups must come before the traders that use them.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public partial class TradersFromXml
{
	/// <summary>
	/// Parses the root element of traders.xml: an optional currency item, then group definitions
	/// handed to TraderItemGroupFromXml and trader definitions parsed by parseTrader. parseTrader
	/// reads a trader's attributes, falling back to defaults for missing ones, and passes its
	/// trader_items and tier_items children on. ParseItems turns item elements into TraderItem
	/// entries, resolving group references against TraderInfo.traderItemGroups, so a group must
	/// already be there when an item names it. TraderInfo.InitStatic must have created the list and
	/// dictionary first.
	/// </summary>
	private static void ParseNode(XmlElement _root)
	{
		if (_root.HasAttribute("currency_item"))
		{
			TraderInfo.CurrencyItem = _root.GetAttribute("currency_item");
		}
		foreach (XmlNode node in _root.ChildNodes)
		{
			XmlElement element = node as XmlElement;
			// Text, whitespace and comment nodes are not elements and are skipped.
			if (element == null)
			{
				continue;
			}
			if (element.Name == "trader_item_groups")
			{
				foreach (XmlNode groupNode in element.ChildNodes)
				{
					if (groupNode.NodeType == XmlNodeType.Element && groupNode.Name == "group")
					{
						TradersFromXml.TraderItemGroupFromXml((XmlElement)groupNode);
					}
				}
			}
			else if (element.Name == "trader_info")
			{
				TradersFromXml.parseTrader(element);
			}
		}
	}

	private static void parseTrader(XmlElement _element)
	{
		if (!_element.HasAttribute("id"))
		{
			throw new Exception("Attribute 'id' in element 'trader_info' missing");
		}
		TraderInfo traderInfo = new TraderInfo();
		// A non-numeric id throws from int.Parse, and an id outside 0..255 throws because
		// traderInfoList has 256 slots.
		traderInfo.Id = int.Parse(_element.GetAttribute("id"));
		// A second trader_info with the same id is rejected rather than replacing the first.
		if (TraderInfo.traderInfoList[traderInfo.Id] != null)
		{
			throw new Exception("Trader already defined: " + traderInfo.Id);
		}
		TraderInfo.traderInfoList[traderInfo.Id] = traderInfo;
		traderInfo.ResetInterval = TradersFromXml.intAttribute(_element, "reset_interval", 1);
		traderInfo.MinInventory = TradersFromXml.intAttribute(_element, "min_inventory", 0);
		traderInfo.MaxInventory = TradersFromXml.intAttribute(_element, "max_inventory", 0);
		traderInfo.MinItemsSwapped = TradersFromXml.intAttribute(_element, "min_items_swapped", 0);
		traderInfo.MaxItemsSwapped = TradersFromXml.intAttribute(_element, "max_items_swapped", 0);
		// Only the exact text "true" counts; "True", other text or a missing attribute give false.
		traderInfo.PlayerOwned = _element.GetAttribute("player_owned") == "true";
		traderInfo.Rentable = _element.GetAttribute("rentable") == "true";
		foreach (XmlNode node in _element.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			if (node.Name == "trader_items")
			{
				TradersFromXml.TraderInfoFromXml(traderInfo, (XmlElement)node);
			}
			else if (node.Name == "tier_items")
			{
				TradersFromXml.TierItemGroupFromXml(traderInfo, (XmlElement)node);
			}
		}
	}

	private static int intAttribute(XmlElement _element, string _name, int _default)
	{
		// A missing attribute gives _default, but one that is present and not an integer throws.
		return _element.HasAttribute(_name) ? int.Parse(_element.GetAttribute(_name)) : _default;
	}

	/// <summary>
	/// Reads the <item> elements into _list; an item without its own quality range gets
	/// _minQuality.._maxQuality (-1: rolled from the trader's quality).
	/// </summary>
	private static void ParseItems(string _owner, XmlNodeList _nodes, List<TraderInfo.TraderItem> _list, int _minQuality, int _maxQuality)
	{
		foreach (XmlNode node in _nodes)
		{
			if (node.NodeType != XmlNodeType.Element || node.Name != "item")
			{
				continue;
			}
			XmlElement element = (XmlElement)node;
			TraderInfo.TraderItem entry = new TraderInfo.TraderItem();
			entry.minQuality = _minQuality;
			entry.maxQuality = _maxQuality;
			// When both group and name are given, the group wins and name is ignored.
			if (element.HasAttribute("group"))
			{
				string group = element.GetAttribute("group");
				if (!TraderInfo.traderItemGroups.TryGetValue(group, out entry.group))
				{
					throw new Exception("Unknown trader item group '" + group + "' in " + _owner);
				}
			}
			else
			{
				string name = element.GetAttribute("name");
				entry.itemValue = ItemClass.GetItem(name);
				// An empty item value is how an unknown item name shows up here.
				if (entry.itemValue.IsEmpty())
				{
					throw new Exception("Unknown item '" + name + "' in trader " + _owner);
				}
			}
			if (element.HasAttribute("count"))
			{
				// "3" gives 3..3 and "1,5" gives 1..5; without count the entry keeps 1..1. For a
				// group entry TraderInfo.spawn uses the group's own counts instead.
				Utils.ParseMinMaxCount(element.GetAttribute("count"), out entry.minCount, out entry.maxCount);
			}
			if (element.HasAttribute("quality"))
			{
				// An item's own quality range replaces the _minQuality.._maxQuality passed in.
				Utils.ParseMinMaxCount(element.GetAttribute("quality"), out entry.minQuality, out entry.maxQuality);
			}
			_list.Add(entry);
		}
	}
}
