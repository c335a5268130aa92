/*
 * Shows the selected quest's title, subtitle, status flags and finish time through named UI
 * bindings. SetQuest sets CurrentQuest, which looks up the quest's class and refreshes the
 * bindings, and passes the same quest to the child reward list.
 */
using System.Collections.Generic;

public class XUiC_QuestRewardsWindow : XUiController
{
	private XUiC_QuestEntry questEntry;

	private XUiC_QuestRewardList rewardList;

	private QuestClass currentQuestClass;

	private Quest currentQuest;

	/// <summary>
	/// Built on the first binding lookup and shared by every instance; it maps binding names to the
	/// switch cases below.
	/// </summary>
	private static Dictionary<string, int> s_bindingIDs;

	public Quest CurrentQuest
	{
		get
		{
			return currentQuest;
		}
		set
		{
			currentQuest = value;
			currentQuestClass = ((currentQuest == null) ? null : QuestClass.GetQuest(currentQuest.ID));
			RefreshBindings(true);
		}
	}

	public override void Init()
	{
		base.Init();
		rewardList = GetChildByType<XUiC_QuestRewardList>();
	}

	public override void OnOpen()
	{
		base.OnOpen();
		RefreshBindings(false);
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		string fieldName = binding.FieldName;
		if (fieldName == null)
		{
			return false;
		}
		if (s_bindingIDs == null)
		{
			s_bindingIDs = new Dictionary<string, int>
			{
				{ "questtitle", 0 },
				{ "questsubtitle", 1 },
				{ "questisactive", 2 },
				{ "questiscompleted", 3 },
				{ "finishOn", 4 }
			};
		}
		int bindingIndex;
		if (s_bindingIDs.TryGetValue(fieldName, out bindingIndex))
		{
			switch (bindingIndex)
			{
			case 0:
				value = ((currentQuest == null) ? string.Empty : currentQuestClass.Name);
				return true;
			case 1:
				value = ((currentQuest == null) ? string.Empty : currentQuestClass.SubTitle);
				return true;
			case 2:
				value = (currentQuest != null).ToString();
				return true;
			case 3:
				value = (currentQuest == null).ToString();
				return true;
			case 4:
			{
				value = string.Empty;
				// A FinishTime of zero leaves the text empty.
				if (currentQuest != null && currentQuest.FinishTime > 0)
				{
					ulong finishTime = currentQuest.FinishTime;
					int days = GameUtils.WorldTimeToDays(finishTime);
					int hours = GameUtils.WorldTimeToHours(finishTime);
					int minutes = GameUtils.WorldTimeToMinutes(finishTime);
					// The first line uses the xuiCompletedIn string until the quest state is
					// Completed, then xuiCompletedOn. Numbers are not padded, so day 3, hour 14,
					// minute 5 gives "<day label> 3:14:5".
					value = string.Format("{0}\n{1} {2}:{3}:{4}", (currentQuest.CurrentState != Quest.QuestState.Completed) ? Localization.Get("xuiCompletedIn", Localization.QuestPrefix) : Localization.Get("xuiCompletedOn", Localization.QuestPrefix), Localization.Get("xuiDay", string.Empty), days, hours, minutes);
				}
				return true;
			}
			}
		}
		return false;
	}

	public void SetQuest(XUiC_QuestEntry questEntry)
	{
		this.questEntry = questEntry;
		if (this.questEntry != null)
		{
			CurrentQuest = this.questEntry.Quest;
			rewardList.Quest = this.questEntry.Quest;
		}
		else
		{
			CurrentQuest = null;
			rewardList.Quest = null;
		}
	}
}
