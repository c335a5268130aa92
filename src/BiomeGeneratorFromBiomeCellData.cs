/*
 * The biome provider of RandomWorldGenerator: biomes and heights from the rules and hub cells of
 * RWGBiomeGenerator, and the untrimmed ground height that its decorator reads.
 */
public class BiomeGeneratorFromBiomeCellData : RWG2.RWGBiomeGenerator
{
	public BiomeGeneratorFromBiomeCellData(int _seed, DynamicPrefabDecorator _dynamicDecorator, bool _isDebugMode = false)
		: base(_seed, _dynamicDecorator, _isDebugMode)
	{
	}

	/// <summary>
	/// The terrain height before roads, lots and hubs flatten it, relative to the base height.
	/// </summary>
	public float GetFullHeightAt(int _x, int _z)
	{
		return GetPreTrimHeightAt(_x, _z);
	}
}
