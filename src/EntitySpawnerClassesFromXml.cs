/*
 * Reads the <entityspawner> elements of entityspawners.xml into EntitySpawnerClass.list:
 *   <entityspawners> <entityspawner name="ZombiesNight" dynamic="false" default="true">
 *     <day day="0"> <property name="EntityGroupName" value="ZombiesAll"/> ... </day>
 *   </entityspawner> </entityspawners>
 * Each <day> becomes an EntitySpawnerClass from its properties (read by its Init), used from
 * that game day on; the one marked default is EntitySpawnerClass.DefaultClassName.
 */
using System;
using System.Xml;

public class EntitySpawnerClassesFromXml
{
	public static bool LoadEntitySpawnerClasses(XmlDocument _xmlDoc)
	{
		try
		{
			XmlElement root = _xmlDoc.DocumentElement;
			EntitySpawnerClass.list.Clear();
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element || node.Name != "entityspawner")
				{
					continue;
				}
				XmlElement element = (XmlElement)node;
				EntitySpawnerClassForDay spawner = new EntitySpawnerClassForDay();
				spawner.name = element.GetAttribute("name");
				spawner.bDynamicSpawner = element.GetAttribute("dynamic") == "true";
				foreach (XmlNode child in element.ChildNodes)
				{
					if (child.NodeType != XmlNodeType.Element || child.Name != "day")
					{
						continue;
					}
					EntitySpawnerClass cls = new EntitySpawnerClass();
					cls.name = spawner.name;
					cls.Properties = DynamicProperties.Parse((XmlElement)child);
					cls.Init();
					spawner.AddForDay(int.Parse(((XmlElement)child).GetAttribute("day")), cls);
				}
				EntitySpawnerClass.list[spawner.name] = spawner;
				if (element.GetAttribute("default") == "true")
				{
					EntitySpawnerClass.DefaultClassName = spawner;
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for entity spawners: parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}
}
