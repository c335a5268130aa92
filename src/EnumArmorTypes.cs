/// <summary>
/// Armor protection types; Count (10) equals the number of types listed.
/// </summary>
public enum EnumArmorTypes
{
	Concussive,
	Puncture,
	Radiation,
	Water,
	Insulation,
	Fire,
	Disease,
	Asphyxiation,
	Corrosive,
	Electrical,
	Count
}
