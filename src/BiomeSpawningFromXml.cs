/*
 * Reads the biome spawn lists (the <biome> elements of the spawning config) into
 * BiomeSpawningClass.list:
 *   <biome name="pine_forest"> <spawn entitygroup="ZombiesAll" maxcount="3" respawndelay="1"
 *     deadchance="0" time="Night"/> </biome>
 * respawndelay is in game days.
 */
using System;
using System.Xml;

public class BiomeSpawningFromXml
{
	public static bool Load(XmlFile _xmlFile)
	{
		try
		{
			BiomeSpawningClass.list.Clear();
			foreach (XmlNode node in _xmlFile.XmlDoc.DocumentElement.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element || node.Name != "biome")
				{
					continue;
				}
				XmlElement biome = (XmlElement)node;
				BiomeSpawnEntityGroupList groups = new BiomeSpawnEntityGroupList();
				foreach (XmlNode child in biome.ChildNodes)
				{
					if (child.NodeType != XmlNodeType.Element || child.Name != "spawn")
					{
						continue;
					}
					XmlElement spawn = (XmlElement)child;
					string group = spawn.GetAttribute("entitygroup");
					if (!EntityGroups.list.ContainsKey(group))
					{
						throw new Exception("Biome " + biome.GetAttribute("name") + ": unknown entity group " + group);
					}
					EDaytime daytime = spawn.HasAttribute("time") ? (EDaytime)Enum.Parse(typeof(EDaytime), spawn.GetAttribute("time")) : EDaytime.Any;
					float respawnDays = spawn.HasAttribute("respawndelay") ? Utils.ParseFloat(spawn.GetAttribute("respawndelay")) : 1f;
					float deadChance = spawn.HasAttribute("deadchance") ? Utils.ParseFloat(spawn.GetAttribute("deadchance")) : 0f;
					BiomeSpawnEntityGroupData data = new BiomeSpawnEntityGroupData(int.Parse(spawn.GetAttribute("maxcount")), (int)(respawnDays * 24000f), deadChance, daytime);
					data.entityGroupRefName = group;
					groups.list.Add(data);
				}
				BiomeSpawningClass.list[biome.GetAttribute("name")] = groups;
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for biome spawning: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}
}
