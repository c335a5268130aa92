/// <summary>
/// Buff categories in order; Count (13) equals how many categories exist.
/// </summary>
public enum EnumBuffCategory
{
	Sickness,
	Disease,
	ArmorUp,
	ArmorDown,
	StaminaUp,
	StaminaDown,
	HealthUp,
	HealthDown,
	SpeedModifier,
	Bleeding,
	Drowning,
	Wellness,
	CoreTemp,
	Count
}
