/*
 * Reads animation_delays.xml:
 *   <animation_delays> <holdtype id="0" ray_cast="0.3" ray_cast_moving="0.3"
 *     gunjoint_position="0,0,0" gunjoint_rotation="0,0,0"/> </animation_delays>
 */
using System;
using System.Xml;

public class MiscFromXml
{
	public static bool Create(XmlFile _xmlFile)
	{
		try
		{
			XmlElement root = _xmlFile.XmlDoc.DocumentElement;
			if (root.ChildNodes.Count < 1)
			{
				throw new Exception("No element <animation_delays> found!");
			}
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element || node.Name != "holdtype")
				{
					continue;
				}
				XmlElement element = (XmlElement)node;
				int id = int.Parse(element.GetAttribute("id"));
				AnimationDelayData.AnimationDelay[id].RayCast = Utils.ParseFloat(element.GetAttribute("ray_cast"));
				AnimationDelayData.AnimationDelay[id].RayCastMoving = element.HasAttribute("ray_cast_moving") ? Utils.ParseFloat(element.GetAttribute("ray_cast_moving")) : AnimationDelayData.AnimationDelay[id].RayCast;
				if (element.HasAttribute("gunjoint_position"))
				{
					AnimationGunjointOffsetData.AnimationGunjointOffset[id].position = Utils.ParseVector3(element.GetAttribute("gunjoint_position"));
				}
				if (element.HasAttribute("gunjoint_rotation"))
				{
					AnimationGunjointOffsetData.AnimationGunjointOffset[id].rotation = Utils.ParseVector3(element.GetAttribute("gunjoint_rotation"));
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for animation delays: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}
}
