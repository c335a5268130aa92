/// <summary>
/// Stats a multi-buff can modify; Count comes after the nine real entries, so its value is 9, the
/// number of stats.
/// </summary>
public enum EnumMultiBuffModifier
{
	Health,
	Stamina,
	Sickness,
	Gassiness,
	SpeedModifier,
	Wellness,
	CoreTemp,
	Food,
	Water,
	Count
}
