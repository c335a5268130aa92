/*
 * Spreads light through chunks: sunlight falls from the sky and spreads sideways into shade,
 * block light spreads from where it is; each step into an air block loses one level.
 */
using System.Collections.Generic;

public class LightProcessor
{
	private World world;

	public LightProcessor(World _world)
	{
		this.world = _world;
	}

	/// <summary>
	/// Spreads the sunlight of the chunk's blocks; with _bSpreadToNeighbours it also crosses into
	/// the loaded neighbour chunks.
	/// </summary>
	public void GenerateSunlight(Chunk _chunk, bool _bSpreadToNeighbours)
	{
		this.Spread(_chunk, Chunk.LIGHT_TYPE.SUN, _bSpreadToNeighbours);
	}

	public void LightChunk(Chunk _chunk)
	{
		this.Spread(_chunk, Chunk.LIGHT_TYPE.BLOCK, true);
	}

	/// <summary>
	/// The chunk a position lies in: the given one (which need not be loaded yet) or a loaded one.
	/// </summary>
	private Chunk GetChunk(Vector3i _pos, Chunk _chunk)
	{
		int x = World.toChunkXZ(_pos.x);
		int z = World.toChunkXZ(_pos.z);
		return (x == _chunk.X && z == _chunk.Z) ? _chunk : this.world.ChunkCache.GetChunkSync(x, z);
	}

	private void Spread(Chunk _chunk, Chunk.LIGHT_TYPE _type, bool _bSpreadToNeighbours)
	{
		Queue<Vector3i> queue = new Queue<Vector3i>();
		Vector3i origin = _chunk.GetWorldPos();
		for (int x = 0; x < 16; x++)
		{
			for (int z = 0; z < 16; z++)
			{
				for (int y = 0; y < 256; y++)
				{
					if (_chunk.GetLight(x, y, z, _type) > 1)
					{
						queue.Enqueue(new Vector3i(origin.x + x, y, origin.z + z));
					}
				}
			}
		}
		while (queue.Count > 0)
		{
			Vector3i pos = queue.Dequeue();
			Chunk chunk = this.GetChunk(pos, _chunk);
			byte light = chunk.GetLight(World.toBlockXZ(pos.x), pos.y, World.toBlockXZ(pos.z), _type);
			for (int i = 0; i < Vector3i.AllDirections.Length; i++)
			{
				Vector3i next = pos + Vector3i.AllDirections[i];
				if (next.y < 0 || next.y > 255)
				{
					continue;
				}
				Chunk nextChunk = this.GetChunk(next, _chunk);
				if (nextChunk == null || (nextChunk != _chunk && !_bSpreadToNeighbours))
				{
					continue;
				}
				int x = World.toBlockXZ(next.x);
				int z = World.toBlockXZ(next.z);
				if (nextChunk.GetBlock(x, next.y, z).type == 0 && nextChunk.GetLight(x, next.y, z, _type) < light - 1)
				{
					nextChunk.SetLight(x, next.y, z, (byte)(light - 1), _type);
					queue.Enqueue(next);
				}
			}
		}
	}
}
