/// <summary>
/// Hours of daylight a day, as the DayLightLength pref holds them.
/// </summary>
public enum EnumDaylightLength
{
	Level4 = 18
}
