/*
 * The game's shared pools of reusable objects; chunks are the big ones.
 */
using System.Collections.Generic;

/// <summary>
/// Every touch of the stack takes a lock on it. That is what lets chunks be allocated and freed
/// from different threads.
/// </summary>
public static class MemoryPools
{
	/// <summary>
	/// Chunks free for reuse, handed out and taken back from any thread.
	/// </summary>
	public class ChunkPool
	{
		private Stack<Chunk> free = new Stack<Chunk>();

		private int maxCount;

		public ChunkPool(int _maxCount)
		{
			this.maxCount = _maxCount;
		}

		public int FreeCount
		{
			get
			{
				lock (this.free)
				{
					return this.free.Count;
				}
			}
		}

		public Chunk AllocSync(bool _bReset)
		{
			Chunk chunk = null;
			lock (this.free)
			{
				if (this.free.Count > 0)
				{
					chunk = this.free.Pop();
				}
			}
			// An empty pool makes a new Chunk, which is handed back without Reset whatever _bReset
			// says.
			if (chunk == null)
			{
				return new Chunk();
			}
			// Reset runs after the lock is released, so a slow reset holds up no other thread.
			if (_bReset)
			{
				chunk.Reset();
			}
			return chunk;
		}

		public void FreeSync(Chunk _chunk)
		{
			_chunk.Reset();
			lock (this.free)
			{
				// When maxCount chunks are already held (200 for PoolChunks), the freed chunk is
				// not kept and the pool just lets go of it.
				if (this.free.Count < this.maxCount)
				{
					this.free.Push(_chunk);
				}
			}
		}

		public void Cleanup()
		{
			lock (this.free)
			{
				this.free.Clear();
			}
		}
	}

	private const int cMaxPooledChunks = 200;

	public static ChunkPool PoolChunks = new ChunkPool(cMaxPooledChunks);

	public static void Cleanup()
	{
		MemoryPools.PoolChunks.Cleanup();
	}

	public static string GetDebugInfo()
	{
		return "Pools: chunks free " + MemoryPools.PoolChunks.FreeCount + ", chunks alive " + Chunk.InstanceCount;
	}

	public static string GetDebugInfoEx()
	{
		return "Chunk pool: " + MemoryPools.PoolChunks.FreeCount + " free of at most " + MemoryPools.cMaxPooledChunks;
	}
}
