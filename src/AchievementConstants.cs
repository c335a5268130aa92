/// <summary>
/// Holds achievement item identifiers, a bleed-out label, and the HeighestBlock and LowestBlock
/// values 255 and 3 as compile-time constants.
/// </summary>
public static class AchievementConstants
{
    public const string StoneAxeId = "stoneAxe";
    public const string WoodFrameId = "woodFrameBlock";
    public const string MagnumId = "gun44Magnum";
    public const string LandClaimId = "keystoneBlock";
    public const string BleedingOut = "Bleeding Out";
    public const int HeighestBlock = 255;
    public const int LowestBlock = 3;
}
