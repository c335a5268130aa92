/// <summary>
/// Value kind of a stat: Invalid is -1, Int is 0, Float is 1.
/// </summary>
public enum EnumStatType
{
	Invalid = -1,
	Int,
	Float
}
