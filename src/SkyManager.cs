/*
 * The sky's clock: the hour of the day the sun and moon are shown for.
 */
public static class SkyManager
{
	public static bool bUpdateSunMoonNow;

	private static float gameTime;

	/// <summary>
	/// Hours since midnight, 0 to 24.
	/// </summary>
	public static void SetGameTime(float _hours)
	{
		SkyManager.gameTime = _hours;
	}
}
