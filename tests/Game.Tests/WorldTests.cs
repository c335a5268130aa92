/*
 * Tests run a dedicated-server game and drive it through console commands and the World API,
 * checking the clock, daylight, placed blocks, loot containers and biome spawning. Run sends one
 * command line synchronously and returns its output lines. Restart disconnects with saving
 * switched off, starts the servers again and keeps a chunk observed so the reloaded world can be
 * read at a position. Because Restart writes nothing, each persistence test calls saveworld itself
 * before restarting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The world the dedicated server runs: its clock, and what it keeps across saveworld and a restart.
/// </summary>
public class WorldTests
{
	private static List<string> Run(string _command)
	{
		return SdtdConsole.Instance.ExecuteSync(_command, null);
	}

	// The game stopped without saving anything itself (what reads back was saved before) and
	// started again as the dedicated server starts it; _pos is kept loaded as a player would.
	private static World Restart(Vector3i _pos)
	{
		GameManager gameManager = TestGame.Server();
		// Saving is off only around Disconnect so the shutdown writes nothing, and is turned back
		// on so later saveworld calls still write.
		GameManager.bSavingActive = false;
		gameManager.Disconnect();
		GameManager.bSavingActive = true;
		Assert.Equal(NetworkConnectionError.NoError, Steam.Network.StartServers(GamePrefs.GetString(EnumGamePrefs.ServerPassword)));
		// Observing the position keeps its chunk loaded, so GetBlock and GetTileEntity read the
		// saved data instead of an unloaded chunk.
		gameManager.AddChunkObserver(_pos.ToVector3(), false, 0, -1);
		return gameManager.World;
	}

	private static string[] Contents(TileEntityLootContainer _container)
	{
		// Each stack becomes "type" x "count", so type 12 with count 3 reads "12x3". An empty slot
		// reads "0x0", which the container test relies on.
		return _container.GetItems().Select(_item => _item.itemValue.type + "x" + _item.count).ToArray();
	}

	[Fact]
	public void ClockSetBySettimeMovesWithTheFramesAsGettimeShows()
	{
		TestGame.Server();
		int length = GamePrefs.GetInt(EnumGamePrefs.DayNightLength);
		// A day length of 1 makes 20 frames move the clock far enough to measure.
		GamePrefs.Set(EnumGamePrefs.DayNightLength, 1);
		Run("settime 2 10 0");
		TestGame.Frames(20);
		// The preference is put back before the assertion, so a failing check does not leave it
		// changed for other tests.
		GamePrefs.Set(EnumGamePrefs.DayNightLength, length);
		Assert.Equal("Day 2 10:24", Run("gettime")[0]);
	}

	[Theory]
	[InlineData("day", true)]
	[InlineData("night", false)]
	public void SettimeDayOrNightTurnsTheWorldsDaylight(string _time, bool _daytime)
	{
		World world = TestGame.Server().World;
		Run("settime " + _time);
		Assert.Equal(_daytime, world.IsDaytime());
	}

	[Fact]
	public void BlockSetThroughTheWorldReadsBackAfterSaveworldAndARestart()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		Vector3i pos = player.GetBlockPosition() + new Vector3i(2, 0, 1);
		TestGame.Server().World.SetBlockRPC(pos, Block.GetBlockValue("woodBlock"));
		// The frames let the block change reach the world before it is saved.
		TestGame.Frames(5);
		Run("saveworld");
		World world = Restart(pos);
		Assert.Equal("woodBlock", Block.list[world.GetBlock(pos).type].GetBlockName());
	}

	[Fact]
	public void ContainerFilledWhenOpenedKeepsItsContentsAfterSaveworldAndARestart()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		World world = TestGame.Server().World;
		Vector3i pos = player.GetBlockPosition() + new Vector3i(-2, 0, 1);
		BlockValue crate = Block.GetBlockValue("cntCrate");
		world.SetBlockRPC(pos, crate);
		Run("saveworld");
		// Activating the crate as the player fills it, so the container holds items to compare
		// after the restart.
		Block.list[crate.type].OnBlockActivated(world, 0, pos, crate, player);
		string[] items = Contents((TileEntityLootContainer)world.GetTileEntity(0, pos));
		// At least one slot must hold something, or comparing the contents after the restart would
		// prove nothing.
		Assert.Contains(items, _item => _item != "0x0");
		Run("saveworld");
		TileEntityLootContainer container = (TileEntityLootContainer)Restart(pos).GetTileEntity(0, pos);
		// The container reads back as opened, along with the same items in the same slot order.
		Assert.True(container.bTouched);
		Assert.Equal(items, Contents(container));
	}

	[Fact]
	public void ServersWorldSpawnsBiomeCreaturesInTheChunksAroundASpawnedPlayer()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		World world = TestGame.Server().World;
		TestGame.ClearCreatures();
		List<Entity> spawned = new List<Entity>();
		// Spawning waits for the game to count the creatures again (every 20 ticks) below its caps.
		for (int i = 0; i < 100 && spawned.Count == 0; i++)
		{
			TestGame.Frames(1);
			spawned = world.Entities.list.FindAll(_e => _e.GetSpawnerSource() == EnumSpawnerSource.Biome);
		}
		// The creatures are unloaded before the assertion, so they do not carry over into later
		// tests even if it fails.
		world.UnloadEntities(spawned);
		// The creature's source chunk must still be loaded, and the creature must stand within 80
		// units of the player.
		Assert.Contains(spawned, _e => world.GetChunkSync(_e.GetSpawnerSourceChunkKey()) != null && (_e.position - player.position).magnitude < 80f);
	}
}
