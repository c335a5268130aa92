/*
 * Gives the blocks of a chunk their stability from scratch: a solid column standing on the
 * bottom of the world is fully stable (15), and stability spreads from there to the blocks beside
 * and above, one less per block (blocks that support nothing hold at most 1).
 */
using System.Collections.Generic;

public class StabilityInitializer
{
	private World world;

	public StabilityInitializer(World _world)
	{
		this.world = _world;
	}

	public void DistributeStability(Chunk _chunk)
	{
		Queue<Vector3i> queue = new Queue<Vector3i>();
		for (int x = 0; x < 16; x++)
		{
			for (int z = 0; z < 16; z++)
			{
				for (int y = 0; y < 256 && this.IsSolid(_chunk.GetBlock(x, y, z)); y++)
				{
					_chunk.SetStability(x, y, z, 15);
					queue.Enqueue(new Vector3i(x, y, z));
				}
			}
		}
		while (queue.Count > 0)
		{
			Vector3i pos = queue.Dequeue();
			int stability = _chunk.GetStability(pos.x, pos.y, pos.z) - 1;
			for (int i = 0; i < Vector3i.AllDirections.Length; i++)
			{
				Vector3i next = pos + Vector3i.AllDirections[i];
				if (next.x < 0 || next.x > 15 || next.z < 0 || next.z > 15 || next.y < 0 || next.y > 255)
				{
					continue;
				}
				BlockValue bv = _chunk.GetBlock(next.x, next.y, next.z);
				if (!this.IsSolid(bv))
				{
					continue;
				}
				int value = Block.list[bv.type].StabilitySupport ? stability : System.Math.Min(stability, 1);
				if (value > _chunk.GetStability(next.x, next.y, next.z))
				{
					_chunk.SetStability(next.x, next.y, next.z, (byte)value);
					queue.Enqueue(next);
				}
			}
		}
	}

	private bool IsSolid(BlockValue _bv)
	{
		return _bv.type != 0 && !Block.list[_bv.type].blockMaterial.IsLiquid;
	}
}
