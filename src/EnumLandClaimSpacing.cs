/// <summary>
/// Blocks kept free between land claims, as the LandClaimDeadZone pref holds them.
/// </summary>
public enum EnumLandClaimSpacing
{
	Scattered = 30
}
