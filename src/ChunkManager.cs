/*
 * Keeps the chunks around every chunk observer loaded: each update it asks the chunk provider for
 * the missing chunks within an observer's view distance and unloads (saving first) the chunks no
 * observer sees any more. An observer that belongs to an entity follows it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChunkManager
{
	public class ChunkObserver
	{
		public int id;

		public Vector3 position;

		public bool bBuildVisualMeshAround;

		public int viewDim;

		public int entityIdToSendChunksTo;

		public MapChunkDatabase mapDatabase = new MapChunkDatabase();
	}

	public List<ChunkObserver> m_ObservedEntities = new List<ChunkObserver>();

	private World world;

	private int nextObserverId;

	public ChunkManager(World _world)
	{
		this.world = _world;
	}

	public ChunkObserver AddChunkObserver(Vector3 _pos, bool _bBuildVisualMeshAround, int _viewDim, int _entityIdThatSendsChunks)
	{
		ChunkObserver observer = new ChunkObserver();
		observer.id = ++this.nextObserverId;
		observer.position = _pos;
		observer.bBuildVisualMeshAround = _bBuildVisualMeshAround;
		observer.viewDim = _viewDim;
		observer.entityIdToSendChunksTo = _entityIdThatSendsChunks;
		this.m_ObservedEntities.Add(observer);
		this.Update();
		return observer;
	}

	public void RemoveChunkObserver(ChunkObserver _observer)
	{
		this.m_ObservedEntities.Remove(_observer);
	}

	/// <summary>
	/// No chunk meshes are built here, so none are displayed.
	/// </summary>
	public int GetDisplayedChunkGameObjectsCount()
	{
		return 0;
	}

	public void ReloadAllChunks()
	{
		foreach (ChunkCluster cluster in this.world.ChunkClusters)
		{
			cluster.ChunkProvider.ReloadAllChunks();
		}
	}

	public void Update()
	{
		if (this.world.ChunkClusters.Count == 0)
		{
			return;
		}
		ChunkCluster cluster = this.world.ChunkCache;
		HashSet<long> observed = new HashSet<long>();
		for (int i = 0; i < this.m_ObservedEntities.Count; i++)
		{
			ChunkObserver observer = this.m_ObservedEntities[i];
			Entity entity = this.world.GetEntity(observer.entityIdToSendChunksTo);
			if (entity != null)
			{
				observer.position = entity.position;
			}
			int cx = World.toChunkXZ(Utils.Fastfloor(observer.position.x));
			int cz = World.toChunkXZ(Utils.Fastfloor(observer.position.z));
			for (int x = cx - observer.viewDim; x <= cx + observer.viewDim; x++)
			{
				for (int z = cz - observer.viewDim; z <= cz + observer.viewDim; z++)
				{
					long key = WorldChunkCache.MakeChunkKey(x, z);
					observed.Add(key);
					cluster.ChunkProvider.RequestChunk(x, z);
					Chunk chunk = observer.bBuildVisualMeshAround && !observer.mapDatabase.Contains(key) ? cluster.GetChunkSync(key) : null;
					if (chunk != null)
					{
						observer.mapDatabase.Add(chunk);
						ModManager.CalcChunkColorsDone(chunk);
					}
				}
			}
		}
		foreach (Chunk chunk in cluster.GetChunkArrayCopySync())
		{
			if (!observed.Contains(chunk.Key) && !chunk.InProgressNetworking)
			{
				cluster.ChunkProvider.UnloadChunk(chunk);
			}
		}
	}
}
