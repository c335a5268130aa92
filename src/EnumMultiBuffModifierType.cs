/// <summary>
/// Ways a multi-buff modifier changes a stat, numbered from Max at 0 to MulValue at 5.
/// </summary>
public enum EnumMultiBuffModifierType
{
	Max,
	ValueOT,
	ModifyValue,
	SetValue,
	SetTickRate,
	MulValue
}
