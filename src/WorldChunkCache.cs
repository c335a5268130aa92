/*
 * The loaded chunks of a world by chunk key (x in the low 32 bits, z in the high 32 bits). Every
 * access locks the sync root, so chunks can be added and read from several threads.
 */
using System.Collections.Generic;

public class WorldChunkCache
{
	protected Dictionary<long, Chunk> chunks = new Dictionary<long, Chunk>();

	protected object syncRoot = new object();

	public static long MakeChunkKey(int _x, int _z)
	{
		return ((long)_z << 32) | (uint)_x;
	}

	public object GetSyncRoot()
	{
		return this.syncRoot;
	}

	public Chunk GetChunkSync(long _key)
	{
		lock (this.syncRoot)
		{
			Chunk chunk;
			this.chunks.TryGetValue(_key, out chunk);
			return chunk;
		}
	}

	public Chunk GetChunkSync(int _x, int _z)
	{
		return this.GetChunkSync(WorldChunkCache.MakeChunkKey(_x, _z));
	}

	public bool AddChunkSync(Chunk _chunk)
	{
		lock (this.syncRoot)
		{
			if (this.chunks.ContainsKey(_chunk.Key))
			{
				return false;
			}
			this.chunks.Add(_chunk.Key, _chunk);
			return true;
		}
	}

	public void RemoveChunkSync(long _key)
	{
		lock (this.syncRoot)
		{
			this.chunks.Remove(_key);
		}
	}

	/// <summary>
	/// The chunks, for a caller that already holds the sync root.
	/// </summary>
	public List<Chunk> GetChunkArray()
	{
		return new List<Chunk>(this.chunks.Values);
	}

	public List<Chunk> GetChunkArrayCopySync()
	{
		lock (this.syncRoot)
		{
			return new List<Chunk>(this.chunks.Values);
		}
	}

	public int Count()
	{
		lock (this.syncRoot)
		{
			return this.chunks.Count;
		}
	}

	/// <summary>
	/// Makes the terrain surface of the nine columns around a world position end at its height:
	/// terrain at that height gets a density just inside the ground and air right above it.
	/// </summary>
	public void SnapTerrainToPositionAroundLocal(Vector3i _pos)
	{
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				int x = _pos.x + i;
				int z = _pos.z + j;
				Chunk chunk = this.GetChunkSync(World.toChunkXZ(x), World.toChunkXZ(z));
				if (chunk == null)
				{
					continue;
				}
				int bx = World.toBlockXZ(x);
				int bz = World.toBlockXZ(z);
				if (chunk.GetBlock(bx, _pos.y, bz).type != 0)
				{
					chunk.SetDensity(bx, _pos.y, bz, -1);
				}
				if (chunk.GetBlock(bx, _pos.y + 1, bz).type == 0)
				{
					chunk.SetDensity(bx, _pos.y + 1, bz, MarchingCubes.DensityAir);
				}
			}
		}
	}
}
