/*
 * A quest a player has taken on, made from its QuestClass. Starting it sets up and hooks its
 * objectives and gives the rewards received at the start; when every objective that is not optional
 * is complete it is completed, unhooks its objectives and gives the remaining rewards.
 */
using System.Collections.Generic;
using UnityEngine;

public class Quest
{
	public enum QuestState
	{
		NotStarted,
		InProgress,
		Completed,
		Failed
	}

	public string ID;

	public QuestState CurrentState;

	public bool Tracked;

	// World time of completion (or failure); 0 while it runs.
	public ulong FinishTime;

	// The quest whose reward this quest was.
	public string PreviousQuest;

	public bool HasPosition;

	public Vector3 Position;

	public List<BaseObjective> Objectives = new List<BaseObjective>();

	public List<BaseReward> Rewards = new List<BaseReward>();

	public List<BaseRequirement> Requirements = new List<BaseRequirement>();

	public QuestJournal OwnerJournal;

	public Quest(string _id)
	{
		ID = _id;
	}

	public bool Active
	{
		get
		{
			return CurrentState == QuestState.InProgress;
		}
	}

	public EntityPlayer OwnerPlayer
	{
		get
		{
			return (OwnerJournal != null) ? OwnerJournal.OwnerPlayer : null;
		}
	}

	public bool CheckRequirements()
	{
		for (int i = 0; i < Requirements.Count; i++)
		{
			if (!Requirements[i].CheckRequirement())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Sets up the requirements and objectives (which then hook to the quest events) and gives the
	/// rewards received at the start.
	/// </summary>
	public void StartQuest()
	{
		CurrentState = QuestState.InProgress;
		FinishTime = 0UL;
		for (int i = 0; i < Requirements.Count; i++)
		{
			Requirements[i].OwnerQuest = this;
			Requirements[i].SetupRequirement();
		}
		giveRewards(BaseReward.ReceiveStages.QuestStart);
		for (int i = 0; i < Objectives.Count; i++)
		{
			Objectives[i].OwnerQuest = this;
			Objectives[i].SetupObjective();
			Objectives[i].ValueChanged -= onObjectiveChanged;
			Objectives[i].ValueChanged += onObjectiveChanged;
			Objectives[i].AddHooks();
		}
		onObjectiveChanged();
	}

	public void RemoveHooks()
	{
		for (int i = 0; i < Objectives.Count; i++)
		{
			Objectives[i].RemoveHooks();
		}
	}

	private void onObjectiveChanged()
	{
		if (Active)
		{
			bool done = true;
			for (int i = 0; i < Objectives.Count; i++)
			{
				done &= Objectives[i].Complete || Objectives[i].Optional;
			}
			if (done)
			{
				completeQuest();
				return;
			}
		}
		if (OwnerJournal != null)
		{
			OwnerJournal.OnQuestChanged(this);
		}
	}

	private void completeQuest()
	{
		CurrentState = QuestState.Completed;
		FinishTime = (GameManager.Instance != null && GameManager.Instance.World != null) ? GameManager.Instance.World.worldTime : 0UL;
		Tracked = false;
		RemoveHooks();
		giveRewards(BaseReward.ReceiveStages.QuestCompletion);
		giveRewards(BaseReward.ReceiveStages.AfterCompleteNotification);
		if (OwnerJournal != null)
		{
			OwnerJournal.OnQuestChanged(this);
		}
	}

	private void giveRewards(BaseReward.ReceiveStages _stage)
	{
		for (int i = 0; i < Rewards.Count; i++)
		{
			if (Rewards[i].ReceiveStage == _stage)
			{
				Rewards[i].GiveReward();
			}
		}
	}
}
