/// <summary>
/// Modifier class ids from StatModifierMax at 0 to StatModifierMulValue at 4. There is no
/// SetTickRate here, so MulValue is 4 in this enum but 5 in EnumMultiBuffModifierType.
/// </summary>
public enum EnumStatModifierClassId
{
	StatModifierMax,
	StatModifierValueOT,
	StatModifierModifyValue,
	StatModifierSetValue,
	StatModifierMulValue
}
