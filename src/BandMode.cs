/// <summary>
/// Three band width settings, ordered from Narrow at zero to UltraWide.
/// </summary>
public enum BandMode
{
    Narrow = 0,
    Wide,
    UltraWide
}
