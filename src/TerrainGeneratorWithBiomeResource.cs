/*
 * Base of the terrain generators that fill chunks from a biome provider: height per column,
 * density per block, and the biome's layers with their resources below the surface.
 */
using UnityEngine;

public abstract class TerrainGeneratorWithBiomeResource
{
	/// <summary>
	/// Called once before the first chunk; kinds keep what they need.
	/// </summary>
	public virtual void Init(World _world, IBiomeProvider _biomeProvider, int _seed)
	{
	}

	public abstract byte GetTerrainHeightAt(int _x, int _z, BiomeDefinition _bd, float _biomeIntens);

	public abstract sbyte GetDensityAt(int _xWorld, int _yWorld, int _zWorld, BiomeDefinition _bd, float _biomeIntensity);

	public abstract Vector3 GetTerrainNormalAt(int _xWorld, int _zWorld, BiomeDefinition _bd, float _biomeIntensity);

	protected abstract bool isTerrainAt(int _x, int _y, int _z);

	protected abstract void fillDensityInBlock(Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue);

	/// <summary>
	/// Fills every block and density of _chunk and sets its heights and biome ids.
	/// </summary>
	public abstract void GenerateTerrain(World _world, Chunk _chunk, System.Random _random);
}
