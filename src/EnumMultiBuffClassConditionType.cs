/// <summary>
/// Comparisons a multi-buff condition can apply to a counter, numbered from Counter_Greater at 0 to
/// Counter_Equals at 4.
/// </summary>
public enum EnumMultiBuffClassConditionType
{
	Counter_Greater,
	Counter_Less,
	Counter_GreaterOrEqual,
	Counter_LessOrEqual,
	Counter_Equals
}
