/// <summary>
/// Passes the selected quest entry to its objectives, rewards and description windows, in that
/// order, so the three panes show one quest. The child windows are found once in Init, so Init must
/// run before SetQuest.
/// </summary>
public class XUiC_QuestWindowGroup : XUiController
{
	private XUiC_QuestObjectivesWindow objectivesWindow;

	private XUiC_QuestRewardsWindow rewardsWindow;

	private XUiC_QuestDescriptionWindow descriptionWindow;

	public override void Init()
	{
		base.Init();
		objectivesWindow = GetChildByType<XUiC_QuestObjectivesWindow>();
		rewardsWindow = GetChildByType<XUiC_QuestRewardsWindow>();
		descriptionWindow = GetChildByType<XUiC_QuestDescriptionWindow>();
	}

	public void SetQuest(XUiC_QuestEntry q)
	{
		objectivesWindow.SetQuest(q);
		rewardsWindow.SetQuest(q);
		descriptionWindow.SetQuest(q);
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
	}

	public override void OnOpen()
	{
		base.OnOpen();
	}

	public override void OnClose()
	{
		base.OnClose();
	}
}
