/*
 * Reads entitygroups.xml into EntityGroups.list:
 *   <entitygroups default="ZombiesAll"> <entitygroup name="ZombiesAll">
 *     <entity name="zombieMale" prob="0.5" count="0,0"/> </entitygroup> </entitygroups>
 * The chances of a group are scaled to add up to 1; count gives capped entries their spawn range.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class EntityGroupsFromXml
{
	public static bool LoadEntityGroups(XmlDocument _xmlDoc)
	{
		try
		{
			XmlElement root = _xmlDoc.DocumentElement;
			if (root.ChildNodes.Count < 1)
			{
				throw new Exception("No element <entitygroups> found!");
			}
			EntityGroups.Cleanup();
			if (root.HasAttribute("default"))
			{
				EntityGroups.DefaultGroupName = root.GetAttribute("default");
			}
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element || node.Name != "entitygroup")
				{
					continue;
				}
				XmlElement element = (XmlElement)node;
				string name = element.GetAttribute("name");
				List<SEntityClassAndProb> group = new List<SEntityClassAndProb>();
				float total = 0f;
				foreach (XmlNode child in element.ChildNodes)
				{
					if (child.NodeType != XmlNodeType.Element || child.Name != "entity")
					{
						continue;
					}
					XmlElement entity = (XmlElement)child;
					SEntityClassAndProb entry = new SEntityClassAndProb();
					entry.entityClassId = EntityClass.FromString(entity.GetAttribute("name"));
					if (!EntityClass.list.ContainsKey(entry.entityClassId))
					{
						throw new Exception("Entity group " + name + ": unknown entity class " + entity.GetAttribute("name"));
					}
					entry.prob = entity.HasAttribute("prob") ? Utils.ParseFloat(entity.GetAttribute("prob")) : 1f;
					if (entity.HasAttribute("count"))
					{
						Utils.ParseMinMaxCount(entity.GetAttribute("count"), out entry.reqMin, out entry.reqMax);
					}
					total += entry.prob;
					group.Add(entry);
				}
				EntityGroups.list[name] = group;
				if (total > 0f)
				{
					EntityGroups.Normalize(name, total);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for entity groups: parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}
}
