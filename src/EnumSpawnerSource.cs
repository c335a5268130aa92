/// <summary>
/// Where a spawned entity came from, numbered from Unknown at 0 to Dynamic at 3.
/// </summary>
public enum EnumSpawnerSource
{
	Unknown,
	Biome,
	StaticSpawner,
	Dynamic
}
