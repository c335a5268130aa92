/*
 * Reads entityclasses.xml into EntityClass.list:
 *   <entity_classes> <entity_class name="zombieBase"> <property .../> </entity_class>
 *     <entity_class name="zombieMale" extends="zombieBase"> ... </entity_class> </entity_classes>
 * A class that extends another starts with a copy of its properties.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class EntityClassesFromXml
{
	public static bool LoadEntityClasses(XmlFile _xmlFile)
	{
		try
		{
			XmlElement root = _xmlFile.XmlDoc.DocumentElement;
			if (root.ChildNodes.Count < 1)
			{
				throw new Exception("No element <entity_classes> found!");
			}
			EntityClass.Cleanup();
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element || node.Name != "entity_class")
				{
					continue;
				}
				XmlElement element = (XmlElement)node;
				string name = element.GetAttribute("name");
				int id = EntityClass.FromString(name);
				if (name.Length == 0 || EntityClass.list.ContainsKey(id))
				{
					throw new Exception("Entity class without name or defined twice: '" + name + "'");
				}
				EntityClass entityClass = new EntityClass();
				entityClass.entityClassName = name;
				if (element.HasAttribute("extends"))
				{
					EntityClass parent;
					if (!EntityClass.list.TryGetValue(EntityClass.FromString(element.GetAttribute("extends")), out parent))
					{
						throw new Exception("Entity class " + name + " extends unknown class " + element.GetAttribute("extends"));
					}
					EntityClassesFromXml.copy(parent.Properties, entityClass.Properties);
				}
				foreach (XmlNode child in element.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element && child.Name == "property")
					{
						entityClass.Properties.Add((XmlElement)child);
					}
				}
				entityClass.Init();
				EntityClass.list[id] = entityClass;
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for entity classes: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}

	private static void copy(DynamicProperties _from, DynamicProperties _to)
	{
		foreach (KeyValuePair<string, string> pair in _from.Values)
		{
			_to.Values[pair.Key] = pair.Value;
		}
		foreach (KeyValuePair<string, string> pair in _from.Params1)
		{
			_to.Params1[pair.Key] = pair.Value;
		}
		foreach (KeyValuePair<string, string> pair in _from.Params2)
		{
			_to.Params2[pair.Key] = pair.Value;
		}
		foreach (KeyValuePair<string, DynamicProperties> pair in _from.Classes)
		{
			_to.Classes[pair.Key] = pair.Value;
		}
	}
}
