/*
 * Something a quest does when it starts (its kinds are Quests.QuestAction*): the id and value it
 * was given in quests.xml.
 */
public class BaseQuestAction
{
	public string ID;

	public string Value;
}
