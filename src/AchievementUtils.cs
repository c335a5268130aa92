/*
 * Checks shared by the achievement managers.
 */
public static class AchievementUtils
{
	/// <summary>
	/// Whether the player may cheat: the creative menu or the debug menu is on. No achievement
	/// counts then.
	/// </summary>
	public static bool IsCreativeModeActive()
	{
		return GameStats.GetBool(EnumGameStats.IsCreativeMenuEnabled) || GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled);
	}
}
