/*
 * Fills a fixed set of objective slots with one quest's objectives. Setting Quest only marks the
 * list dirty, and the next Update assigns objectives by index before calling the base update, or
 * clears every slot when the quest is null.
 */
using System.Collections.Generic;

public class XUiC_QuestObjectiveList : XUiController
{
	private Quest quest;

	private bool isDirty;

	private List<XUiController> entryList = new List<XUiController>();

	private bool isTracker;

	public void SetIsTracker()
	{
		this.isTracker = true;
		// Reaches only the entries collected in Init, so a call made before Init reaches none.
		for (int i = 0; i < this.entryList.Count; i++)
		{
			((XUiC_QuestObjectiveEntry)this.entryList[i]).SetIsTracker();
		}
	}

	public Quest Quest
	{
		get
		{
			return this.quest;
		}
		set
		{
			this.quest = value;
			this.isDirty = true;
		}
	}

	public override void Init()
	{
		base.Init();
		XUiController[] childrenByType = base.GetChildrenByType<XUiC_QuestObjectiveEntry>(null);
		for (int i = 0; i < childrenByType.Length; i++)
		{
			if (childrenByType[i] != null)
			{
				this.entryList.Add(childrenByType[i]);
			}
		}
	}

	public override void Update(float _dt)
	{
		if (this.isDirty)
		{
			if (this.quest != null)
			{
				int slotCount = this.entryList.Count;
				int objectiveCount = this.quest.Objectives.Count;
				// Slot i gets objective i and extra slots are cleared: 5 slots with 3 objectives
				// fill slots 0 to 2 and empty 3 and 4; with 7 objectives only the first 5 appear.
				for (int i = 0; i < slotCount; i++)
				{
					if (this.entryList[i] is XUiC_QuestObjectiveEntry)
					{
						if (i < objectiveCount)
						{
							((XUiC_QuestObjectiveEntry)this.entryList[i]).Objective = this.quest.Objectives[i];
						}
						else
						{
							((XUiC_QuestObjectiveEntry)this.entryList[i]).Objective = null;
						}
					}
				}
			}
			else
			{
				int slotCount = this.entryList.Count;
				for (int j = 0; j < slotCount; j++)
				{
					if (this.entryList[j] is XUiC_QuestObjectiveEntry)
					{
						((XUiC_QuestObjectiveEntry)this.entryList[j]).Objective = null;
					}
				}
			}
			this.isDirty = false;
		}
		base.Update(_dt);
	}
}
