/*
 * Reward that raises the local player by the number of levels given in Value.
 */
using System;
using UnityEngine;

public class RewardLevel : BaseReward
{
	public RewardLevel()
	{
	}

	public override void SetupReward()
	{
		Description = string.Format("{0} {1}", Localization.Get("ttRewardLevels", Localization.QuestPrefix), Value);
		ValueText = Value;
		Icon = "ui_game_symbol_learning";
	}

	public override void GiveReward()
	{
		EntityPlayer player = XUiM_Player.GetPlayer();
		int levels = Convert.ToInt32(Value);
		// Progress into the current level is saved first and reapplied to the new level. For
		// example, at 40% progress with Value "2", ExpToNextLevel is granted twice, then 0.4 times
		// GetExpForNextLevel is added.
		float levelProgressPercentage = player.GetLevelProgressPercentage();
		for (int i = 0; i < levels; i++)
		{
			player.AddExp(player.ExpToNextLevel);
		}
		player.AddExp((int)(levelProgressPercentage * (float)player.GetExpForNextLevel()));
	}

	public override BaseReward Clone()
	{
		RewardLevel rewardLevel = new RewardLevel();
		CopyValues(rewardLevel);
		return rewardLevel;
	}
}
