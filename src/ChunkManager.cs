/*
 * Keeps the chunks around every chunk observer loaded: each update it asks the chunk provider for
 * the missing chunks within an observer's view distance and unloads (saving first) the chunks no
 * observer sees any more. An observer that belongs to an entity follows it; when that entity is a
 * client's player, the server sends that client the chunks in view and tells it which to drop.
 * A client's world gets its chunks from its server only.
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

		// The chunks the observer's client holds.
		public HashSet<long> chunksSent = new HashSet<long>();
	}

	public List<ChunkObserver> m_ObservedEntities = new List<ChunkObserver>();

	private World world;

	private int nextObserverId;

	private int displayedChunks;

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
	/// No chunk meshes are built here: the loaded chunks in view of the observers that build them
	/// stand for the displayed ones.
	/// </summary>
	public int GetDisplayedChunkGameObjectsCount()
	{
		return this.displayedChunks;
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
		if (this.world.ChunkClusters.Count == 0 || this.world.IsRemote())
		{
			return;
		}
		ChunkCluster cluster = this.world.ChunkCache;
		HashSet<long> observed = new HashSet<long>();
		int displayed = 0;
		for (int i = 0; i < this.m_ObservedEntities.Count; i++)
		{
			ChunkObserver observer = this.m_ObservedEntities[i];
			Entity entity = this.world.GetEntity(observer.entityIdToSendChunksTo);
			if (entity != null)
			{
				observer.position = entity.position;
			}
			ClientInfo client = (observer.entityIdToSendChunksTo != -1) ? ConnectionManager.Instance.GetClientInfoForEntityId(observer.entityIdToSendChunksTo) : null;
			HashSet<long> inView = new HashSet<long>();
			int cx = World.toChunkXZ(Utils.Fastfloor(observer.position.x));
			int cz = World.toChunkXZ(Utils.Fastfloor(observer.position.z));
			for (int x = cx - observer.viewDim; x <= cx + observer.viewDim; x++)
			{
				for (int z = cz - observer.viewDim; z <= cz + observer.viewDim; z++)
				{
					long key = WorldChunkCache.MakeChunkKey(x, z);
					observed.Add(key);
					inView.Add(key);
					cluster.ChunkProvider.RequestChunk(x, z);
					Chunk chunk = cluster.GetChunkSync(key);
					if (chunk != null && observer.bBuildVisualMeshAround)
					{
						displayed++;
						if (!observer.mapDatabase.Contains(key))
						{
							observer.mapDatabase.Add(chunk);
							ModManager.CalcChunkColorsDone(chunk);
						}
					}
					if (chunk != null && client != null && observer.chunksSent.Add(key))
					{
						client.SendPackage(new NetPackageChunk(chunk));
					}
				}
			}
			foreach (long key in new List<long>(observer.chunksSent))
			{
				if (!inView.Contains(key))
				{
					observer.chunksSent.Remove(key);
					if (client != null)
					{
						client.SendPackage(new NetPackageChunkRemove(key));
					}
				}
			}
		}
		this.displayedChunks = displayed;
		foreach (Chunk chunk in cluster.GetChunkArrayCopySync())
		{
			if (!observed.Contains(chunk.Key) && !chunk.InProgressNetworking)
			{
				cluster.ChunkProvider.UnloadChunk(chunk);
			}
		}
	}
}
