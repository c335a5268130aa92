/// <summary>
/// Armor damage modifier setting: Disabled by default, or ItemDegradation.
/// </summary>
public enum EnumArmorDamageModifier
{
	Disabled,
	ItemDegradation
}
