/// <summary>
/// Quest event callback that passes the name of the skill that got a point.
/// </summary>
public delegate void QuestEvent_SkillPointSpent(string skillName);
