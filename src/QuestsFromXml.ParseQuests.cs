/*
 * The quest elements of quests.xml:
 *   <quests> <quest id=".." name=".." subtitle=".." description=".." category=".." icon="..">
 *     <action type=".." id=".." value=".."/> <objective type="Goto" id=".." value=".."/>
 *     <reward type="Exp" value="50"/> </quest> </quests>
 * Texts are localization keys.
 */
using System;
using System.Xml;

public partial class QuestsFromXml
{
	private static void ParseQuests(XmlElement _root)
	{
		foreach (XmlNode node in _root.ChildNodes)
		{
			XmlElement element = node as XmlElement;
			if (element == null || element.Name != "quest")
			{
				continue;
			}
			if (!element.HasAttribute("id"))
			{
				throw new Exception("Quest has no id");
			}
			QuestClass quest = new QuestClass(element.GetAttribute("id"));
			quest.Name = Localization.Get(element.GetAttribute("name"), string.Empty);
			quest.SubTitle = Localization.Get(element.GetAttribute("subtitle"), string.Empty);
			quest.Description = Localization.Get(element.GetAttribute("description"), string.Empty);
			quest.Category = Localization.Get(element.GetAttribute("category"), string.Empty);
			quest.Icon = element.GetAttribute("icon");
			QuestClass.s_Quests[quest.ID] = quest;
			foreach (XmlNode childNode in element.ChildNodes)
			{
				XmlElement child = childNode as XmlElement;
				if (child == null)
				{
					continue;
				}
				switch (child.Name)
				{
					case "action":
						QuestsFromXml.ParseAction(quest, child);
						break;
					case "objective":
						QuestsFromXml.ParseObjective(quest, child);
						break;
					case "reward":
						QuestsFromXml.ParseReward(quest, child);
						break;
				}
			}
		}
	}
}
