/*
 * Reward that starts the quest whose id is in ID. The new quest is created from its class, records
 * the owner quest's name as PreviousQuest, and is added to the local player's journal.
 */
using UnityEngine;

public class RewardQuest : BaseReward
{
	public RewardQuest()
	{
	}

	public override void SetupReward()
	{
		Description = Localization.Get("ttRewardQuest", Localization.QuestPrefix);
		ValueText = QuestClass.GetQuest(ID).Name;
		Icon = "ui_game_symbol_quest";
	}

	public override void GiveReward()
	{
		EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
		Quest quest = QuestClass.CreateQuest(ID);
		// PreviousQuest is set to the owner quest class's Name, not its ID.
		quest.PreviousQuest = QuestClass.GetQuest(OwnerQuest.ID).Name;
		localPlayer.QuestJournal.AddQuest(quest);
	}

	public override BaseReward Clone()
	{
		RewardQuest rewardQuest = new RewardQuest();
		CopyValues(rewardQuest);
		return rewardQuest;
	}
}
