/// <summary>
/// Why an entity left the world, numbered from Undef at 0 to Despawned at 3.
/// </summary>
public enum EnumRemoveEntityReason
{
	Undef,
	Unloaded,
	Killed,
	Despawned
}
