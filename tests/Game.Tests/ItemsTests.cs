using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ItemsTests : IDisposable
{
	private readonly EntityPlayer player;

	private readonly World world;

	public ItemsTests()
	{
		player = Interim.SpawnPlayer();
		world = GameManager.Instance.World;
	}

	public void Dispose()
	{
		EngineLoop.Reset();
	}

	private void ticks(int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			player.OnUpdateEntity();
		}
	}

	[Fact]
	public void BuffTicksOnItsEntityChangesItsStatAndEnds()
	{
		float health = player.Stats.Health.Value;
		Assert.True(MultiBuffClassAction.NewAction("burning").Execute(player.entityId, player, false, EnumBodyPartHit.None, null));
		ticks(20 * 6);
		Assert.Equal(health - 10f, player.Stats.Health.Value);
		Assert.False(player.Stats.FindBuff("burning"));
	}

	[Fact]
	public void ConsumableActionAppliesItsBuffsAndIsUsedUp()
	{
		player.Stats.Food.Value = 20f;
		player.inventory.SetItem(0, new ItemStack(ItemClass.GetItem("canBeans"), 2));
		player.inventory.SetHoldingItemIdx(0);
		player.inventory.Execute(0, true);
		Assert.Equal(40f, player.Stats.Food.Value);
		Assert.True(player.Stats.FindBuff("wellFed"));
		Assert.Equal(1, player.inventory.GetItem(0).count);
	}

	[Fact]
	public void RangedItemFiresUsesAmmunitionAndReloads()
	{
		ItemValue gun = new ItemValue(ItemClass.GetItem("gunPistol").type, true);
		gun.Meta = 1;
		ItemValue ammo = ItemClass.GetItem("ammo9mmBulletBall");
		player.inventory.SetItem(0, new ItemStack(gun, 1));
		player.inventory.SetHoldingItemIdx(0);
		player.bag.AddItem(new ItemStack(ammo, 30));
		player.inventory.Execute(0, false);
		Assert.Equal(0, player.inventory.holdingItemItemValue.Meta);
		ticks(20 * 3);
		Assert.Equal(12, player.inventory.holdingItemItemValue.Meta);
		Assert.Equal(18, player.bag.GetItemCount(ammo));
	}

	[Fact]
	public void QuestObjectivesAdvanceFromQuestEventsAndItsRewardsAreGiven()
	{
		player.QuestJournal.AddQuest(QuestClass.CreateQuest("quest_FirstSteps"));
		Quest quest = player.QuestJournal.FindActiveQuest("quest_FirstSteps");
		int expToNext = player.ExpToNextLevel;
		for (int i = 0; i < 3; i++)
		{
			QuestEventManager.Current.ZombieKilled("zombieMale");
		}
		Assert.Equal(Quest.QuestState.Completed, quest.CurrentState);
		Assert.Equal(expToNext - 100, player.ExpToNextLevel);
		Assert.Equal(2, player.bag.GetItemCount(ItemClass.GetItem("canBeans")) + player.inventory.GetItemCount(ItemClass.GetItem("canBeans")));
		Assert.NotNull(player.QuestJournal.FindActiveQuest("quest_Scavenge"));
	}

	[Fact]
	public void LootContainerRollsItsItemsFromTheLootGroups()
	{
		Vector3i pos = new Vector3i(4, 4, 4);
		world.SetBlockRPC(pos, Block.GetBlockValue("cntCrate"));
		Block.GetBlockByName("cntCrate").OnBlockActivated(world, 0, pos, world.GetBlock(pos), player);
		TileEntityLootContainer te = (TileEntityLootContainer)world.GetTileEntity(0, pos);
		List<ItemStack> items = new List<ItemStack>(te.items).FindAll((ItemStack _s) => !_s.IsEmpty());
		Assert.InRange(items.Count, 1, 3);
		Assert.True(te.bTouched);
	}

	[Fact]
	public void TraderSellsFromItsTraderInfo()
	{
		Vector3i pos = new Vector3i(6, 4, 6);
		world.SetBlockRPC(pos, Block.GetBlockValue("cntVendingMachine"));
		Block.GetBlockByName("cntVendingMachine").OnBlockActivated(world, 0, pos, world.GetBlock(pos), player);
		TraderData trader = ((TileEntityVendingMachine)world.GetTileEntity(0, pos)).TraderData;
		Assert.InRange(trader.PrimaryInventory.Count, 4, 10);
		Assert.Single(trader.TierItemGroups[0]);
	}
}

// Until TestGame.SpawnPlayer lands: a world on a flat disc world and the player spawned as the
// server spawns a joining client's.
public static class Interim
{
	public static EntityPlayer SpawnPlayer()
	{
		EngineLoop.Reset();
		GameObject go = new GameObject("GameManager");
		go.SetActive(false);
		GameManager gm = go.AddComponent<GameManager>();
		GameManager.Instance = gm;
		GameManager.IsDedicatedServer = true;
		new GameObject("UMA", typeof(UMA.UMAGenerator), typeof(UMA.SlotLibrary), typeof(UMA.OverlayLibrary), typeof(UMA.RaceLibrary));
		gm.gameStateManager = new GameStateManager(gm);
		TestGame.Data();
		gm.windowManager = go.AddComponent<GUIWindowManager>();
		XUi.Initialize();
		World world = new World(gm);
		gm.World = world;
		world.Biomes = new WorldBiomes(new XmlFile(Utils.GetGameDir("Data/Config"), "biomes.xml").XmlDoc, true);
		ChunkCluster cluster = new ChunkCluster(0, "Flat", new GameObject("ChunkCluster_0").transform);
		world.ChunkClusters.Add(cluster);
		string dir = Path.Combine(Path.GetTempPath(), "items-" + Environment.ProcessId + "-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir + "/world");
		File.WriteAllText(dir + "/world/flat.txt", "256");
		cluster.ChunkProvider = new ChunkProviderDisc(world, cluster, dir + "/save", dir + "/world");
		for (int x = -2; x <= 2; x++)
		{
			for (int z = -2; z <= 2; z++)
			{
				cluster.ChunkProvider.RequestChunk(x, z);
			}
		}
		EntityCreationData ecd = new EntityCreationData();
		ecd.entityClass = EntityClass.FromString("playerMale");
		ecd.pos = new Vector3(0f, world.GetHeight(0, 0) + 1, 0f);
		ecd.playerProfile = new PlayerProfile();
		EntityClass ec = EntityClass.list[ecd.entityClass];
		Type type = ec.classname;
		ec.classname = typeof(EntityPlayerLocal);
		Entity player = EntityFactory.CreateEntity(ecd);
		ec.classname = type;
		world.SpawnEntityInWorld(player);
		return (EntityPlayer)player;
	}
}
