/// <summary>
/// Buff class identifiers; Count (1) follows the single MultiBuff entry.
/// </summary>
public enum EnumBuffClassId
{
    MultiBuff,
    Count
}
