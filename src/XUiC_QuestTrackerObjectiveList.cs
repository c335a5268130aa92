/// <summary>
/// The objective list of the quest tracker: its rows leave out objectives that are done.
/// </summary>
public class XUiC_QuestTrackerObjectiveList : XUiC_QuestObjectiveList
{
	public override void Init()
	{
		base.Init();
		SetIsTracker();
	}
}
