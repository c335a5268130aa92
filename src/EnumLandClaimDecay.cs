/// <summary>
/// How an unattended land claim decays, as the LandClaimDecayMode pref holds it.
/// </summary>
public enum EnumLandClaimDecay
{
	Normal = 0
}
