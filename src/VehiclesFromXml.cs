/*
 * Reads vehicles.xml into Vehicle.PropertyMap:
 *   <vehicles> <vehicle name="minibike"> <property .../>
 *     <part tag="wheel_front" class="Wheel"> <property name="slot_type" value="wheels"/> </part>
 *   </vehicle> </vehicles>
 * Each part becomes a property class named by its tag, with its class as the "class" value.
 */
using System;
using System.Xml;

public class VehiclesFromXml
{
	public static bool CreateVehicles(XmlFile _xmlFile)
	{
		try
		{
			XmlElement root = _xmlFile.XmlDoc.DocumentElement;
			if (root.ChildNodes.Count < 1)
			{
				throw new Exception("No element <vehicles> found!");
			}
			Vehicle.PropertyMap.Clear();
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element || node.Name != "vehicle")
				{
					continue;
				}
				XmlElement element = (XmlElement)node;
				DynamicProperties props = DynamicProperties.Parse(element);
				foreach (XmlNode child in element.ChildNodes)
				{
					if (child.NodeType != XmlNodeType.Element || child.Name != "part")
					{
						continue;
					}
					XmlElement part = (XmlElement)child;
					DynamicProperties partProps = DynamicProperties.Parse(part);
					partProps.Values["class"] = part.GetAttribute("class");
					props.Classes[part.GetAttribute("tag")] = partProps;
				}
				Vehicle.PropertyMap[element.GetAttribute("name")] = props;
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for vehicles: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}
}
