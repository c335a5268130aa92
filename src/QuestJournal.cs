/*
 * The quests of a player and the one it tracks. Adding a quest starts it (and tracks it when no
 * running quest is tracked); removing one unhooks its objectives. Listeners hear of quests
 * accepted, removed and changed.
 */
using System;
using System.Collections.Generic;

public class QuestJournal
{
	public List<Quest> quests = new List<Quest>();

	public EntityPlayer OwnerPlayer;

	public Quest TrackedQuest;

	public event QuestJournal_QuestEvent QuestAccepted;

	public event QuestJournal_QuestEvent QuestRemoved;

	public event QuestJournal_QuestEvent QuestChanged;

	public QuestJournal(EntityPlayer _ownerPlayer)
	{
		OwnerPlayer = _ownerPlayer;
	}

	public void AddQuest(Quest _quest)
	{
		_quest.OwnerJournal = this;
		quests.Add(_quest);
		if (QuestAccepted != null)
		{
			QuestAccepted(_quest);
		}
		_quest.StartQuest();
		UpdateBasedOnReadStatus();
	}

	public void RemoveQuest(Quest _quest)
	{
		_quest.RemoveHooks();
		quests.Remove(_quest);
		if (TrackedQuest == _quest)
		{
			TrackedQuest = null;
			HandleTrackingChanged();
		}
		if (QuestRemoved != null)
		{
			QuestRemoved(_quest);
		}
	}

	/// <summary>
	/// Removes every quest of that id, whatever its state.
	/// </summary>
	public void ForceRemoveQuest(string _questId)
	{
		List<Quest> found = quests.FindAll((Quest _q) => string.Equals(_q.ID, _questId, StringComparison.OrdinalIgnoreCase));
		for (int i = 0; i < found.Count; i++)
		{
			RemoveQuest(found[i]);
		}
	}

	public Quest FindActiveQuest(string _questId)
	{
		return quests.Find((Quest _q) => _q.Active && string.Equals(_q.ID, _questId, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>
	/// Only the tracked quest is marked tracked, and the quest tracker window shows it.
	/// </summary>
	public void HandleTrackingChanged()
	{
		for (int i = 0; i < quests.Count; i++)
		{
			quests[i].Tracked = quests[i] == TrackedQuest;
		}
		if (XUi.Instance != null && XUi.Instance.QuestTracker != null)
		{
			XUi.Instance.QuestTracker.TrackedQuest = TrackedQuest;
		}
	}

	/// <summary>
	/// When no quest is tracked, the first one still running is.
	/// </summary>
	public void UpdateBasedOnReadStatus()
	{
		if (TrackedQuest == null || !TrackedQuest.Active)
		{
			TrackedQuest = quests.Find((Quest _q) => _q.Active);
			HandleTrackingChanged();
		}
	}

	public void OnQuestChanged(Quest _quest)
	{
		if (QuestChanged != null)
		{
			QuestChanged(_quest);
		}
	}
}
