/// <summary>
/// Sequential block tag values rather than bit flags, with None as zero.
/// </summary>
public enum BlockTags
{
    None = 0,
    GrowablePlant = 1,
    Door = 2,
    Window = 3,
    TreeTrunk = 4,
    Gore = 5,
}
