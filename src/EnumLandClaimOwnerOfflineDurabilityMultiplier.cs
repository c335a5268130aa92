/// <summary>
/// Hardness factor of claimed blocks while their owner is offline.
/// </summary>
public enum EnumLandClaimOwnerOfflineDurabilityMultiplier
{
	x32 = 32
}
