/*
 * Collects the completion rewards of a quest and of every quest chained after it, and spreads them
 * over the child reward entries. Setting Quest only raises a flag, and the rebuild runs on the
 * next Update.
 */
using System.Collections.Generic;

public class XUiC_QuestRewardList : XUiController
{
	private bool isUpdateRewards;

	private Quest quest;

	private readonly List<XUiController> entryList = new List<XUiController>();

	public Quest Quest
	{
		get
		{
			return quest;
		}
		set
		{
			quest = value;
			isUpdateRewards = true;
		}
	}

	public override void Init()
	{
		base.Init();
		XUiController[] childrenByType = GetChildrenByType<XUiC_QuestRewardEntry>();
		for (int i = 0; i < childrenByType.Length; i++)
		{
			if (childrenByType[i] != null)
			{
				entryList.Add(childrenByType[i]);
			}
		}
	}

	public override void Update(float _dt)
	{
		if (isUpdateRewards)
		{
			if (quest != null)
			{
				List<BaseReward> rewardList = new List<BaseReward>();
				Quest nextQuest;
				// Follows the chain: each quest's last RewardQuest becomes the next quest to scan,
				// so quest A granting B, which grants C, yields rewards from all three.
				for (Quest quest = this.quest; quest != null; quest = nextQuest)
				{
					nextQuest = null;
					for (int i = 0; i < quest.Rewards.Count; i++)
					{
						if (quest.Rewards[i] is RewardQuest)
						{
							nextQuest = QuestClass.CreateQuest(quest.Rewards[i].ID);
						}
						// Chain links are listed only for the first quest. Later quests add only
						// their visible non-quest rewards that are received at completion.
						if (!quest.Rewards[i].HiddenReward && quest.Rewards[i].ReceiveStage == BaseReward.ReceiveStages.QuestCompletion && (quest == this.quest || !(quest.Rewards[i] is RewardQuest)))
						{
							rewardList.Add(quest.Rewards[i]);
						}
					}
				}
				int entryCount = entryList.Count;
				int rewardCount = rewardList.Count;
				int entryIndex = 0;
				for (int j = 0; j < entryCount; j++)
				{
					if (!(entryList[entryIndex] is XUiC_QuestRewardEntry))
					{
						continue;
					}
					if (j < rewardCount)
					{
						((XUiC_QuestRewardEntry)entryList[entryIndex]).Reward = rewardList[j];
						((XUiC_QuestRewardEntry)entryList[entryIndex]).ChainQuest = rewardList[j].OwnerQuest != Quest;
						entryIndex++;
						continue;
					}
					((XUiC_QuestRewardEntry)entryList[entryIndex]).Reward = null;
					entryIndex++;
				}
			}
			else
			{
				int entryCount = entryList.Count;
				for (int k = 0; k < entryCount; k++)
				{
					if (entryList[k] is XUiC_QuestRewardEntry)
					{
						((XUiC_QuestRewardEntry)entryList[k]).Reward = null;
					}
				}
			}
			isUpdateRewards = false;
		}
		base.Update(_dt);
	}
}
