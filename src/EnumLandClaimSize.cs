/// <summary>
/// Side of a land claim in blocks, as the LandClaimSize pref holds it.
/// </summary>
public enum EnumLandClaimSize
{
	Level3 = 7
}
