/// <summary>
/// Byte-sized decoration permission levels numbered upward from zero, with Nothing set apart at
/// 255.
/// </summary>
public enum EnumDecoAllowed : byte
{
    Everything = 0,
    OnlySloped,
    TooSteep,
    NoBigOnlySmall,
    NoBigNoSmall,
    NoStreetDeco,
    Nothing = 255
}
