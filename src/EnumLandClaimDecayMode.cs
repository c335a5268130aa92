/// <summary>
/// Lists how land claims decay: DecaySlowly is pinned to 0, so DecayQuickly is 1 and
/// BuffedUntilExpired is 2.
/// </summary>
public enum EnumLandClaimDecayMode
{
	DecaySlowly = 0,
	DecayQuickly,
	BuffedUntilExpired
}
