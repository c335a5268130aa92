/// <summary>
/// The quest shown in the quest tracker; setting it tells the tracker's listeners.
/// </summary>
public class XUiM_Quest : XUiModel
{
	private Quest trackedQuest;

	public event XUiEvent_TrackedQuestChanged OnTrackedQuestChanged;

	public Quest TrackedQuest
	{
		get
		{
			return trackedQuest;
		}
		set
		{
			trackedQuest = value;
			if (OnTrackedQuestChanged != null)
			{
				OnTrackedQuestChanged();
			}
		}
	}
}
