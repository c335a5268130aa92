/*
 * Checks that each concrete NetPackage kind writes and reads back the same bytes, and that
 * malformed input is refused. samples builds one filled instance of each kind from a player
 * spawned on the in-process server, its chunk, a chunk cluster, a zombie's creation data and a
 * minibike, and bytes turns any package into its written form. The round-trip test first uses
 * reflection to match the sample kinds against every non-abstract NetPackage subclass. It then
 * parses each buffer with NetPackage.Parse and writes the result again. The theory feeds Parse
 * truncated or unknown input and expects an IOException of some kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NetPackageTests
{
	// A minibike with its parts: its model's wheels and seats are not there to spawn a real one.
	private class Bike : EntityVehicle
	{
		/// <summary>
		/// Sets the fields that the two vehicle sync packages write. It builds the vehicle before
		/// PopulatePartData fills the part data from it, and returns this so the call chains after
		/// AddComponent.
		/// </summary>
		public Bike Fill()
		{
			entityId = 40;
			vehicle = new Vehicle("minibike", this);
			PopulatePartData();
			isLocked = true;
			return this;
		}
	}

	/// <summary>
	/// The round-trip test calls this twice per kind, once on the sample and once on the parsed
	/// copy, and compares the two arrays byte by byte.
	/// </summary>
	private static byte[] bytes(NetPackage _package)
	{
		MemoryStream stream = new MemoryStream();
		_package.write(new BinaryWriter(stream));
		return stream.ToArray();
	}

	// One package of each kind with its fields filled, made as the game makes them.
	private static List<NetPackage> samples()
	{
		// SpawnPlayer with no host asks TestGame.Server, so this also starts the in-process
		// dedicated server on first use.
		EntityPlayer player = TestGame.SpawnPlayer();
		Chunk chunk = player.world.ChunkCache.GetChunkSync(0, 0);
		ChunkCluster cluster = new ChunkCluster(0, "Terrain", new GameObject("Cluster").transform);
		cluster.ChunkMinPos = new Vector2i(-4, -4);
		cluster.ChunkMaxPos = new Vector2i(4, 4);
		EntityCreationData ecd = new EntityCreationData();
		ecd.entityClass = EntityClass.FromString("zombieMale");
		ecd.id = 12;
		ecd.pos = new Vector3(1f, 2f, 3f);
		// Both change flags are set, so the block value and the density are both part of what is
		// written and read back.
		BlockChangeInfo change = new BlockChangeInfo { clrIdx = 0, pos = new Vector3i(4, 70, -9), bChangeBlockValue = true, blockValue = new BlockValue(3), bChangeDensity = true, density = -20 };
		PlayerProfile profile = new PlayerProfile { Archetype = "Base", IsMale = false, HairName = "short" };
		profile.Dna.Values = new float[] { 0.25f, 0.5f };
		DamageResponse damage = DamageResponse.New(new DamageSourceEntity(EnumDamageSourceType.Bullet, 9), true);
		damage.Strength = 40;
		Bike bike = new GameObject("Bike").AddComponent<Bike>().Fill();
		// The list must hold exactly one sample per package class: the first assertion compares
		// sorted names, so a missing or duplicated kind fails it.
		return new List<NetPackage>
		{
			new NetPackageBiomeIntensity(new BiomeIntensity { BiomeId = 3, Intensity = 0.5f }),
			new NetPackageChunk(chunk),
			new NetPackageChunkClusterInfo(cluster),
			new NetPackageChunkRemove(chunk.Key),
			new NetPackageClientId(7),
			new NetPackageClientInfo(player.world, new List<ClientInfo> { ConnectionManager.Instance.GetClientInfoForEntityId(player.entityId) }),
			new NetPackageConfigFile("items", new byte[] { 1, 2, 3 }),
			new NetPackageConsoleCmdClient(new List<string> { "a", "b" }, true),
			new NetPackageConsoleCmdServer(5, "help"),
			new NetPackageDamageEntity(12, damage),
			new NetPackageEntityLookAt(12, new Vector3(1f, 2f, 3f)),
			new NetPackageGameStats(GameStats.Instance),
			new NetPackageHubCellData("Game", new Vector2i(1, -1), new byte[] { 9, 8 }),
			new NetPackageMapPosition(12, new Vector2i(100, -50)),
			new NetPackageMultiBuffClassActionExecute(3, player, "bleeding", 0.5f, true, false, EnumBodyPartHit.Head, "ctx"),
			new NetPackagePlayerId(12, 2),
			new NetPackagePlayerLogin(new byte[] { 4, 5, 6 }),
			new NetPackagePlayerStats(player),
			new NetPackagePlayerStealthState(AIDirector.StealthState.Alert, AIDirector.StealthReason.Heard),
			new NetPackageQuestGotoPoint(12, "trader", "quest1", 10, -20, 2.5f),
			new NetPackageQuestTreasurePoint(12, 50f, "quest2", 1, 2, 3),
			new NetPackageRequestHubCellData(new Vector2i(2, 3)),
			new NetPackageRequestToEnterGame(),
			new NetPackageRequestToSpawnEntity(ecd),
			new NetPackageRequestToSpawnPlayer(4, profile),
			new NetPackageSetAttackTarget(12, 13),
			new NetPackageSetBlock(null, new List<BlockChangeInfo> { change }, 12),
			new NetPackageSimpleRPC(12, SimpleRPCType.OnActivateItem),
			new NetPackageTeleportPlayer(new Vector3(5f, 6f, 7f)),
			new NetPackageVehiclePartDataSync(bike, 12),
			new NetPackageVehicleStateDataSync(bike, 12),
			new NetPackageWorldInfo("GameModeSurvival", "World", "Game", 12345UL),
		};
	}

	[Fact]
	public void EveryPackageKindComesBackThroughItsOwnWriteAndRead()
	{
		List<NetPackage> packages = samples();
		// Any concrete subclass in NetPackage's assembly counts, so a new package class without a
		// sample added above fails the next assertion.
		IEnumerable<string> kinds = typeof(NetPackage).Assembly.GetTypes().Where(_t => _t.IsSubclassOf(typeof(NetPackage)) && !_t.IsAbstract).Select(_t => _t.Name);
		Assert.Equal(kinds.OrderBy(_n => _n), packages.Select(_p => _p.GetType().Name).OrderBy(_n => _n));
		// Failures are gathered rather than asserted one at a time, so a single run names every
		// broken kind.
		List<string> failed = new List<string>();
		foreach (NetPackage package in packages)
		{
			byte[] sent = bytes(package);
			BinaryReader reader = new BinaryReader(new MemoryStream(sent));
			NetPackage received = NetPackage.Parse(reader, null);
			// A kind fails if it parses as a different type, if its read stops short of or runs
			// past the bytes its write produced, or if writing the parsed copy gives different
			// bytes.
			if (received.GetType() != package.GetType() || reader.BaseStream.Position != sent.Length || !sent.SequenceEqual(bytes(received)))
			{
				failed.Add(package.GetType().Name);
			}
		}
		Assert.Empty(failed);
	}

	// A package that cannot be read throws, and the connection's reader drops its sender: one of
	// no known kind, or a config file longer than what came.
	[Theory]
	[InlineData(new byte[] { 250 })]
	[InlineData(new byte[] { (byte)NetPackageType.ConfigFile, 1, 65, 255, 255, 255, 127, 0 })]
	public void PackageThatCannotBeReadIsRefused(byte[] _data)
	{
		// ThrowsAny also accepts subclasses, such as the EndOfStreamException a BinaryReader
		// throws when a read runs past the end of the stream.
		Assert.ThrowsAny<IOException>(() => NetPackage.Parse(new BinaryReader(new MemoryStream(_data)), null));
	}
}
