/*
 * Says which biome, and which of its sub-biomes, lies at a world column.
 */
public interface IBiomeProvider
{
	BiomeDefinition GetBiomeAt(int _x, int _z, out float _intensity);

	int GetSubBiomeIdxAt(BiomeDefinition _bd, int _x, int _y, int _z, float _intensity);
}
