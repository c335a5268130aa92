/// <summary>
/// Shows the objectives of the quest chosen in the quest list.
/// </summary>
public class XUiC_QuestObjectivesWindow : XUiController
{
	private XUiC_QuestObjectiveList objectiveList;

	public override void Init()
	{
		base.Init();
		objectiveList = GetChildByType<XUiC_QuestObjectiveList>();
	}

	public void SetQuest(XUiC_QuestEntry _questEntry)
	{
		objectiveList.Quest = (_questEntry == null) ? null : _questEntry.Quest;
	}
}
