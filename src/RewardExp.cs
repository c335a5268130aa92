/*
 * Reward that adds the number in Value to the local player's experience. Value is shown unchanged
 * in the UI and parsed only when the reward is given, where Convert.ToInt32 throws on non-numeric
 * text.
 */
using System;

public class RewardExp : BaseReward
{
	public RewardExp()
	{
	}

	public override void SetupReward()
	{
		Description = Localization.Get("ttRewardXp", Localization.QuestPrefix);
		ValueText = Value;
		Icon = "ui_game_symbol_learning";
	}

	public override void GiveReward()
	{
		XUiM_Player.GetPlayer().AddExp(Convert.ToInt32(Value));
	}

	public override BaseReward Clone()
	{
		RewardExp rewardExp = new RewardExp();
		CopyValues(rewardExp);
		return rewardExp;
	}
}
