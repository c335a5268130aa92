/// <summary>
/// Achievement stat identifiers numbered explicitly from 0 to 17; Last follows at 18, equal to the
/// number of stats before it, so it can size per-stat arrays.
/// </summary>
public enum EnumAchievementDataStat
{
    StoneAxeCrafted = 0,
    BedrollPlaced = 1,
    BleedOutStopped = 2,
    WoodFrameCrafted = 3,
    LandClaimPlaced = 4,
    ItemsCrafted = 5,
    ZombiesKilled = 6,
    PlayersKilled = 7,
    KMTravelled = 8,
    LongestLifeLived = 9,
    Deaths = 10,
    HighestWellness = 11,
    LastGameDralemex = 12,
    HeightAchieved = 13,
    DepthAchieved = 14,
    SubZeroNakedSwim = 15,
    KilledWith44Magnum = 16,
    LegBroken = 17,
    Last
}
