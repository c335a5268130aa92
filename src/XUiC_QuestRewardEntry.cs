/// <summary>
/// One reward of a quest: icon, description and value ("icon", "description", "value",
/// "hasreward", "chainquest" bindings); ChainQuest marks rewards of a quest that follows.
/// </summary>
public class XUiC_QuestRewardEntry : XUiController
{
	private BaseReward reward;

	private bool chainQuest;

	public BaseReward Reward
	{
		get
		{
			return reward;
		}
		set
		{
			reward = value;
			RefreshBindings(true);
		}
	}

	public bool ChainQuest
	{
		get
		{
			return chainQuest;
		}
		set
		{
			chainQuest = value;
			RefreshBindings(false);
		}
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		switch (_binding.FieldName)
		{
		case "hasreward":
			_value = (reward != null).ToString();
			return true;
		case "icon":
			_value = (reward == null) ? string.Empty : reward.Icon;
			return true;
		case "description":
			_value = (reward == null) ? string.Empty : reward.Description;
			return true;
		case "value":
			_value = (reward == null) ? string.Empty : reward.ValueText;
			return true;
		case "chainquest":
			_value = (reward != null && chainQuest).ToString();
			return true;
		default:
			return false;
		}
	}
}
