/*
 * What a quest gives: experience, levels, an item, the next quest. ID and Value come from the quest's
 * definition, ReceiveStage says when the reward is given, and SetupReward builds what the quest
 * windows show (description, value text, icon).
 */
public abstract class BaseReward
{
	public enum ReceiveStages
	{
		QuestStart,
		QuestCompletion,
		AfterCompleteNotification
	}

	public string ID;

	public string Value;

	public string Description;

	public string ValueText;

	public string Icon;

	public string IconAtlas;

	public bool HiddenReward;

	public bool Optional;

	public ReceiveStages ReceiveStage = ReceiveStages.QuestCompletion;

	public Quest OwnerQuest;

	public virtual void SetupReward()
	{
	}

	public abstract void GiveReward();

	public abstract BaseReward Clone();

	/// <summary>
	/// Settings every reward shares once its definition is read: the icon atlas of quest symbols
	/// unless the reward names another.
	/// </summary>
	public void SetupGlobalRewardSettings()
	{
		if (IconAtlas == null)
		{
			IconAtlas = "ui_game_symbol_atlas";
		}
	}

	protected void CopyValues(BaseReward _reward)
	{
		_reward.ID = ID;
		_reward.Value = Value;
		_reward.HiddenReward = HiddenReward;
		_reward.Optional = Optional;
		_reward.ReceiveStage = ReceiveStage;
		_reward.IconAtlas = IconAtlas;
	}
}
