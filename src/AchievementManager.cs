/*
 * Defines the contract an achievement backend implements to show its UI, load its data, and record
 * per-user stats and achievement events.
 */
using UnityEngine;

public interface AchievementManager
{
	void ShowAchievementsUI();
	void LoadAchievements(LoadManager.LoadGroup _loadGroup);
	void SetAchievementStat(UserProfile _user, EnumAchievementDataStat _stat, int _value);
	void SetAchievementStat(UserProfile _user, EnumAchievementDataStat _stat, float _value);
	/// <summary>
	/// Hands the stat back through the ref parameter rather than a return value.
	/// </summary>
	void GetAchievementStat(UserProfile _user, EnumAchievementDataStat _stat, ref float _value);
	void SendAchievementEvent(UserProfile _user, EnumAchievmentManagerAchievement _achievement);
	void SendStatEvent(UserProfile _user, EnumStatEvent _stat);
}
