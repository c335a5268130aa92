/// <summary>
/// Hours between air drops, as the AirDropFrequency pref holds them; Never is none.
/// </summary>
public enum EnumAirDropFrequency
{
	Never = 0
}
