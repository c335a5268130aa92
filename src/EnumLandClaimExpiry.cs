/// <summary>
/// Days before an absent owner's land claim expires, as the LandClaimExpiryTime pref holds them.
/// </summary>
public enum EnumLandClaimExpiry
{
	Level1 = 3
}
