/// <summary>
/// Six block faces stored in a byte, with 255 standing for None.
/// </summary>
public enum BlockFace : byte
{
    Top = 0,
    Bottom = 1,
    North = 2,
    West = 3,
    South = 4,
    East = 5,
    None = 255
}
