/// <summary>
/// Hardness factor of claimed blocks while their owner is online.
/// </summary>
public enum EnumLandClaimOwnerOnlineDurabilityMultiplier
{
	x32 = 32
}
