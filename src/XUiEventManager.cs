/// <summary>
/// Game events that several windows listen to, such as experience added to a skill.
/// </summary>
public class XUiEventManager
{
	public delegate void XUiEvent_SkillExperienceAdded(Skill _skill, int _experience);

	public static XUiEventManager Instance = new XUiEventManager();

	public event XUiEvent_SkillExperienceAdded OnSkillExperienceAdded;

	public void SkillExperienceAdded(Skill _skill, int _experience)
	{
		if (OnSkillExperienceAdded != null)
		{
			OnSkillExperienceAdded(_skill, _experience);
		}
	}
}
