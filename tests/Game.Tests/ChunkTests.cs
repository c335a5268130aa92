/*
 * Covers three routes chunks take: a world backed by a disc provider writes a chunk out when no
 * observer needs it and reads it back later, the server sends a joining client the chunks around
 * its player and removes those it walks away from, and the region file store keeps each chunk's
 * bytes apart even when one of them grows. The disc and region tests each work in a fresh folder
 * named with a new Guid, so earlier runs leave nothing behind for them to find.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChunkTests
{
	// A world whose chunks come from, and are saved to, a fresh folder (no world folder: empty chunks).
	private static World DiscWorld(string _saveDir)
	{
		// The block and item tables must be filled before SetBlock and GetItem can resolve names.
		TestGame.Data();
		World world = new World(null);
		ChunkCluster cluster = new ChunkCluster(0, "Test", new GameObject("ChunkCluster_0").transform);
		world.ChunkClusters.Add(cluster);
		// The provider reads and writes chunks under the given folder.
		cluster.ChunkProvider = new ChunkProviderDisc(world, cluster, _saveDir);
		return world;
	}

	[Fact]
	public void ChunkLeavingEveryObserverIsSavedAndReadBackWithItsContainer()
	{
		string saveDir = Path.Combine(Application.persistentDataPath, "chunk-tests-" + System.Guid.NewGuid());
		World world = DiscWorld(saveDir);
		// The observer stands at (8, 0, 8), inside chunk (0, 0), where the chest is placed.
		ChunkManager.ChunkObserver observer = world.m_ChunkManager.AddChunkObserver(new Vector3(8f, 0f, 8f), false, 0, -1);
		Vector3i pos = new Vector3i(3, 10, 4);
		Assert.True(world.SetBlock(0, pos, Block.GetBlockValue("cntStorageChest"), true, false));
		((TileEntityLootContainer)world.GetTileEntity(0, pos)).UpdateSlot(0, new ItemStack(ItemClass.GetItem("resourceWood"), 7));
		// Moving the observer 1000 units away leaves chunk (0, 0) with no observer, so the next
		// Update unloads it.
		observer.position = new Vector3(1000f, 0f, 8f);
		world.m_ChunkManager.Update();
		// With the chunk gone from the cache, the chest and its stack of 7 can only come back from
		// what was written to disc.
		Assert.Null(world.ChunkCache.GetChunkSync(0, 0));
		observer.position = new Vector3(8f, 0f, 8f);
		world.m_ChunkManager.Update();
		Assert.Equal("cntStorageChest", Block.list[world.GetBlock(pos).type].GetBlockName());
		ItemStack stack = ((TileEntityLootContainer)world.GetTileEntity(0, pos)).GetItems()[0];
		Assert.Equal(ItemClass.GetItem("resourceWood").type, stack.itemValue.type);
		Assert.Equal(7, stack.count);
		world.Cleanup();
	}

	[Fact]
	public void JoiningClientGetsTheChunksAroundItsPlayerAndDropsThoseItLeaves()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		TestClient client = (TestClient)ConnectionManager.Instance.GetClientInfoForEntityId(player.entityId).network;
		// The player starts with 25 chunks sent, a 5 by 5 square around it.
		Assert.Equal(25, client.Packages.Count(_p => _p is NetPackageChunk));
		MemoryStream sent = new MemoryStream();
		client.Packages.First(_p => _p is NetPackageChunk).write(new BinaryWriter(sent));
		World clientWorld = new World(null, true);
		clientWorld.ChunkClusters.Add(new ChunkCluster(0, "Client", new GameObject("ChunkCluster_0").transform));
		// The first chunk package is written out and parsed back into a separate client world, as
		// a client would receive it.
		NetPackage.Parse(new BinaryReader(new MemoryStream(sent.ToArray())), null).ProcessPackage(clientWorld, null);
		Chunk chunk = clientWorld.ChunkCache.GetChunkArray()[0];
		Vector3i column = chunk.GetWorldPos() + new Vector3i(5, 0, 5);
		Assert.Equal(TestGame.Server().World.GetHeight(column.x, column.z), clientWorld.GetHeight(column.x, column.z));
		// Moving 16 units along x crosses one chunk: a new column of 5 chunks is sent (25 + 5 =
		// 30) and the 5 left behind are removed.
		player.SetPosition(player.position + new Vector3(16f, 0f, 0f));
		TestGame.Frames(1);
		Assert.Equal(30, client.Packages.Count(_p => _p is NetPackageChunk));
		Assert.Equal(5, client.Packages.Count(_p => _p is NetPackageChunkRemove));
	}

	private static void WriteRegionChunk(RegionFileAccessAbstract _regions, string _dir, int _x, int _fill, int _length)
	{
		// Every chunk here is written at z = -1, so the tests differ only in x.
		using (Stream stream = _regions.GetOutputStream(_dir, _x, -1))
		{
			stream.Write(Enumerable.Repeat((byte)_fill, _length).ToArray(), 0, _length);
		}
	}

	[Fact]
	public void RegionChunkThatOutgrowsItsSectorsMovesWithoutOverwritingItsNeighbour()
	{
		string dir = Path.Combine(Application.persistentDataPath, "region-tests-" + System.Guid.NewGuid());
		RegionFileAccessAbstract regions = new RegionFileAccessMultipleChunks();
		regions.ReadDirectory(dir, new HashSet<long>());
		WriteRegionChunk(regions, dir, -1, 1, 100);
		WriteRegionChunk(regions, dir, -2, 2, 100);
		// Chunk -1 first takes 100 bytes, then its neighbour -2 is written, and then -1 is
		// rewritten with 10000 bytes, more than its first space holds.
		WriteRegionChunk(regions, dir, -1, 3, 10000);
		regions.Close();
		HashSet<long> saved = new HashSet<long>();
		regions = new RegionFileAccessMultipleChunks();
		// A fresh store reading the same folder fills the set with the keys of the chunks found
		// there.
		regions.ReadDirectory(dir, saved);
		Assert.Equal(new HashSet<long> { WorldChunkCache.MakeChunkKey(-1, -1), WorldChunkCache.MakeChunkKey(-2, -1) }, saved);
		MemoryStream grown = new MemoryStream();
		regions.GetInputStream(dir, -1, -1).CopyTo(grown);
		Assert.Equal(Enumerable.Repeat((byte)3, 10000), grown.ToArray());
		MemoryStream neighbour = new MemoryStream();
		regions.GetInputStream(dir, -2, -1).CopyTo(neighbour);
		// The neighbour must still hold its own 100 bytes of 2 after chunk -1 was moved.
		Assert.Equal(Enumerable.Repeat((byte)2, 100), neighbour.ToArray());
		regions.Close();
	}
}
