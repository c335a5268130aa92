/*
 * A quest definition from quests.xml: its texts and icon, and the actions, objectives and rewards
 * a new quest of it gets (copies of these). s_Quests holds every quest by id.
 */
using System.Collections.Generic;

public class QuestClass
{
	public static Dictionary<string, QuestClass> s_Quests = new Dictionary<string, QuestClass>();

	public string ID;

	public string Name;

	public string SubTitle;

	public string Description;

	public string Category;

	public string Icon;

	public List<BaseQuestAction> Actions = new List<BaseQuestAction>();

	public List<BaseObjective> Objectives = new List<BaseObjective>();

	public List<BaseReward> Rewards = new List<BaseReward>();

	public QuestClass(string _id)
	{
		this.ID = _id;
	}

	public static QuestClass GetQuest(string _id)
	{
		QuestClass questClass;
		return (_id != null && QuestClass.s_Quests.TryGetValue(_id, out questClass)) ? questClass : null;
	}

	/// <summary>
	/// The quest of that id in any case of letters, or null.
	/// </summary>
	public static QuestClass GetQuestIgnoreCase(string _id)
	{
		foreach (KeyValuePair<string, QuestClass> pair in QuestClass.s_Quests)
		{
			if (string.Equals(pair.Key, _id, System.StringComparison.OrdinalIgnoreCase))
			{
				return pair.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// A new quest of the class with copies of its objectives and rewards (set up for the quest
	/// windows), or null if there is no such quest.
	/// </summary>
	public static Quest CreateQuest(string _id)
	{
		QuestClass questClass = QuestClass.GetQuest(_id);
		if (questClass == null)
		{
			return null;
		}
		Quest quest = new Quest(_id);
		foreach (BaseObjective objective in questClass.Objectives)
		{
			BaseObjective copy = objective.Clone();
			copy.OwnerQuest = quest;
			quest.Objectives.Add(copy);
		}
		foreach (BaseReward reward in questClass.Rewards)
		{
			BaseReward copy = reward.Clone();
			copy.OwnerQuest = quest;
			copy.SetupReward();
			quest.Rewards.Add(copy);
		}
		return quest;
	}

	public void AddAction(BaseQuestAction _action)
	{
		this.Actions.Add(_action);
	}

	public BaseObjective AddObjective(BaseObjective _objective)
	{
		this.Objectives.Add(_objective);
		return _objective;
	}

	public BaseReward AddReward(BaseReward _reward)
	{
		this.Rewards.Add(_reward);
		return _reward;
	}
}
