/*
 * Provides the chunks of a generated world: chunks the save folder holds are read from it, any
 * other chunk is generated from the world's seed by the random world generator (terrain, then the
 * world, prefab and entity spawner decorators), lit, given its stability and saved with the next
 * save. Decorating a chunk reaches into its +x, +z and +x+z neighbours; neighbours not loaded yet
 * are generated as terrain only and kept until they are asked for themselves.
 */
using System.Collections.Generic;
using RWG2;

public class ChunkProviderGenerateWorld : ChunkProviderDisc
{
	private RWGBiomeGenerator biomeProvider;

	private RWGTerrainGenerator terrainGenerator;

	private RWGWorldDecorator worldDecorator;

	private Dictionary<long, Chunk> terrainOnlyChunks = new Dictionary<long, Chunk>();

	public ChunkProviderGenerateWorld(World _world, ChunkCluster _cluster, string _saveDir) : base(_world, _cluster, _saveDir, null)
	{
		this.prefabDecorator = new RWGPrefabDecorator(this.spawnerDecorator);
		this.biomeProvider = new RWGBiomeGenerator(_world.Seed, this.prefabDecorator);
		this.terrainGenerator = new RWGTerrainGenerator();
		this.terrainGenerator.Init(_world, this.biomeProvider, _world.Seed);
		this.worldDecorator = new RWGWorldDecorator(this.biomeProvider, this.prefabDecorator);
	}

	protected override Chunk CreateChunk(int _x, int _z)
	{
		Chunk chunk = this.GetTerrain(_x, _z);
		this.terrainOnlyChunks.Remove(chunk.Key);
		if (this.bDecorationsEnabled)
		{
			System.Random random = Utils.RandomFromSeedOnPos(_x, _z, this.world.Seed);
			this.worldDecorator.DecorateChunkOverlapping(this.world, chunk, this.GetTerrain(_x + 1, _z), this.GetTerrain(_x, _z + 1), this.GetTerrain(_x + 1, _z + 1), this.world.Seed);
			this.prefabDecorator.DecorateChunk(this.world, chunk, random);
			this.spawnerDecorator.DecorateChunk(this.world, chunk, random);
		}
		chunk.RefreshSunlight();
		new LightProcessor(this.world).GenerateSunlight(chunk, false);
		new StabilityInitializer(this.world).DistributeStability(chunk);
		chunk.isModified = true;
		return chunk;
	}

	/// <summary>
	/// The loaded chunk at the position, else its terrain, generated once.
	/// </summary>
	private Chunk GetTerrain(int _x, int _z)
	{
		long key = WorldChunkCache.MakeChunkKey(_x, _z);
		Chunk chunk = this.cluster.GetChunkSync(key);
		if (chunk == null && !this.terrainOnlyChunks.TryGetValue(key, out chunk))
		{
			chunk = base.CreateChunk(_x, _z);
			this.terrainGenerator.GenerateTerrain(this.world, chunk, Utils.RandomFromSeedOnPos(_x, _z, this.world.Seed));
			this.terrainOnlyChunks.Add(key, chunk);
		}
		return chunk;
	}
}
