/*
 * Provides the chunks of a saved world: a chunk saved in the game's save folder is read from
 * there, else from the region files of the world's own folder (if it has one), else it is made
 * new: empty, or within a flat world (a world folder with flat.txt giving its size in blocks) dirt
 * up to height 3. Changed chunks are written back to the save folder's region files, compressed.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

public class ChunkProviderDisc : IChunkProvider
{
	protected World world;

	protected ChunkCluster cluster;

	protected bool bDecorationsEnabled = true;

	protected DynamicPrefabDecorator prefabDecorator;

	protected StaticEntitySpawnerDecorator spawnerDecorator;

	private string saveDir;

	private string worldDir;

	private RegionFileAccessAbstract saveRegions = new RegionFileAccessMultipleChunks();

	private RegionFileAccessAbstract worldRegions = new RegionFileAccessMultipleChunks();

	private HashSet<long> savedChunks = new HashSet<long>();

	private HashSet<long> worldChunks = new HashSet<long>();

	private int flatSize;

	public ChunkProviderDisc(World _world, ChunkCluster _cluster, string _saveDir, string _worldDir = null)
	{
		this.world = _world;
		this.cluster = _cluster;
		this.saveDir = _saveDir;
		this.saveRegions.ReadDirectory(_saveDir, this.savedChunks);
		if (_worldDir != null)
		{
			this.worldDir = _worldDir + "/Region";
			this.worldRegions.ReadDirectory(this.worldDir, this.worldChunks);
			if (File.Exists(_worldDir + "/flat.txt"))
			{
				this.flatSize = int.Parse(File.ReadAllText(_worldDir + "/flat.txt").Trim());
			}
		}
		this.spawnerDecorator = new StaticEntitySpawnerDecorator(_world);
		this.prefabDecorator = new DynamicPrefabDecorator();
	}

	public void RequestChunk(int _x, int _z)
	{
		if (this.cluster.GetChunkSync(_x, _z) != null)
		{
			return;
		}
		long key = WorldChunkCache.MakeChunkKey(_x, _z);
		Chunk chunk;
		if (this.savedChunks.Contains(key))
		{
			chunk = ChunkProviderDisc.ReadChunk(this.saveRegions, this.saveDir, _x, _z);
		}
		else if (this.worldChunks.Contains(key))
		{
			chunk = ChunkProviderDisc.ReadChunk(this.worldRegions, this.worldDir, _x, _z);
		}
		else
		{
			chunk = this.CreateChunk(_x, _z);
		}
		chunk.ClrIdx = this.cluster.ClusterIdx;
		this.cluster.AddChunkSync(chunk);
	}

	/// <summary>
	/// A chunk that no folder holds: empty, or flat ground within a flat world.
	/// </summary>
	protected virtual Chunk CreateChunk(int _x, int _z)
	{
		Chunk chunk = MemoryPools.PoolChunks.AllocSync(true);
		chunk.X = _x;
		chunk.Z = _z;
		int half = this.flatSize / 32;
		if (_x >= -half && _x < half && _z >= -half && _z < half)
		{
			BlockValue ground = Block.GetBlockValue("terrDirt");
			for (int x = 0; x < 16; x++)
			{
				for (int z = 0; z < 16; z++)
				{
					for (int y = 0; y <= 3; y++)
					{
						chunk.SetBlockRaw(x, y, z, ground);
						chunk.SetDensity(x, y, z, MarchingCubes.DensityTerrain);
					}
					chunk.SetTerrainHeight(x, z, 3);
				}
			}
			chunk.RefreshSunlight();
			chunk.isModified = false;
		}
		return chunk;
	}

	public static Chunk ReadChunk(RegionFileAccessAbstract _regions, string _dir, int _x, int _z)
	{
		Chunk chunk = MemoryPools.PoolChunks.AllocSync(true);
		using (BinaryReader br = new BinaryReader(new DeflateStream(_regions.GetInputStream(_dir, _x, _z), CompressionMode.Decompress)))
		{
			chunk.read(br, uint.MaxValue);
		}
		return chunk;
	}

	public static void WriteChunk(RegionFileAccessAbstract _regions, string _dir, Chunk _chunk)
	{
		using (BinaryWriter bw = new BinaryWriter(new DeflateStream(_regions.GetOutputStream(_dir, _chunk.X, _chunk.Z), CompressionLevel.Fastest)))
		{
			_chunk.write(bw);
		}
		_chunk.isModified = false;
	}

	private void SaveChunk(Chunk _chunk)
	{
		ChunkProviderDisc.WriteChunk(this.saveRegions, this.saveDir, _chunk);
		this.savedChunks.Add(_chunk.Key);
	}

	public void SaveAll()
	{
		foreach (Chunk chunk in this.cluster.GetChunkArrayCopySync())
		{
			if (chunk.isModified)
			{
				this.SaveChunk(chunk);
			}
		}
		this.saveRegions.ClearCache();
	}

	public void UnloadChunk(Chunk _chunk)
	{
		if (_chunk.isModified)
		{
			this.SaveChunk(_chunk);
		}
		this.cluster.RemoveChunkSync(_chunk.Key);
		MemoryPools.PoolChunks.FreeSync(_chunk);
	}

	/// <summary>
	/// Drops the loaded chunks, changes not saved included, and loads them again.
	/// </summary>
	public void ReloadAllChunks()
	{
		foreach (Chunk chunk in this.cluster.GetChunkArrayCopySync())
		{
			int x = chunk.X;
			int z = chunk.Z;
			this.cluster.RemoveChunkSync(chunk.Key);
			MemoryPools.PoolChunks.FreeSync(chunk);
			this.RequestChunk(x, z);
		}
	}

	public void Cleanup()
	{
		foreach (Chunk chunk in this.cluster.GetChunkArrayCopySync())
		{
			this.cluster.RemoveChunkSync(chunk.Key);
			MemoryPools.PoolChunks.FreeSync(chunk);
		}
		this.saveRegions.Close();
		this.worldRegions.Close();
	}

	public bool IsDecorationsEnabled()
	{
		return this.bDecorationsEnabled;
	}

	public void SetDecorationsEnabled(bool _bEnabled)
	{
		this.bDecorationsEnabled = _bEnabled;
	}

	public DynamicPrefabDecorator GetDynamicPrefabDecorator()
	{
		return this.prefabDecorator;
	}

	public StaticEntitySpawnerDecorator GetDynamicEntitySpawnerDecorator()
	{
		return this.spawnerDecorator;
	}
}
