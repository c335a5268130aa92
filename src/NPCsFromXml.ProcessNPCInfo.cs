/*
 * The elements of npc.xml: <npcs> <npc name=".." faction=".." traderid="1"/> </npcs>.
 */
using System.Xml;

public partial class NPCsFromXml
{
	private static void ProcessNPCInfo(XmlElement _root)
	{
		foreach (XmlNode node in _root.ChildNodes)
		{
			if (node.NodeType == XmlNodeType.Element && node.Name == "npc")
			{
				NPCsFromXml.ParseNPCInfo((XmlElement)node);
			}
		}
	}
}
