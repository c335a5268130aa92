using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The AI director's console commands on the running dedicated server: its debug switch, and the
/// wandering horde, scouts and air drop it sends at the players.
/// </summary>
public class AIDirectorTests
{
	private static List<string> run(string _command)
	{
		return SdtdConsole.Instance.ExecuteSync(_command, null);
	}

	// No creature is about: an earlier test's horde has finished spawning (a second apart) and its
	// enemies are gone, and the game has counted the creatures again (every 20 ticks), since a horde
	// waits for room below the enemy cap.
	private static void clearCreatures()
	{
		TestGame.ClearCreatures();
		TestGame.Frames(60);
		TestGame.ClearCreatures();
		TestGame.Frames(20);
	}

	// Runs frames until an enemy of a horde on its way somewhere turns up.
	private static EntityEnemy awaitHordeEnemy()
	{
		for (int i = 0; i < 200; i++)
		{
			TestGame.Frames(5);
			EntityEnemy enemy = (EntityEnemy)GameManager.Instance.World.Entities.list.Find(e => e is EntityEnemy && ((EntityEnemy)e).IsHordeZombie);
			if (enemy != null)
			{
				return enemy;
			}
		}
		return null;
	}

	[Fact]
	public void AidebugSwitchesTheDirectorsDebugOutput()
	{
		TestGame.Server();
		bool before = AIDirectorConstants.DebugOutput;
		run("aidebug");
		Assert.NotEqual(before, AIDirectorConstants.DebugOutput);
		Assert.Contains(before ? "Enabled AI Director debug." : "Disabled AI Director debug.", run("aidebug"));
		Assert.Equal(before, AIDirectorConstants.DebugOutput);
	}

	[Fact]
	public void AWanderingHordeSpawnsAndWalksPastThePlayers()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		clearCreatures();
		run("aidspawnhorde");
		EntityEnemy enemy = awaitHordeEnemy();
		Assert.NotNull(enemy);
		Assert.True(enemy.HasInvestigatePosition);
		// It starts 80 blocks from a player and heads past it to the other side.
		Assert.True(enemy.GetDistance(player) > 60f);
		Assert.True((enemy.InvestigatePosition - enemy.position).magnitude > enemy.GetDistance(player));
		TestGame.ClearCreatures();
	}

	[Fact]
	public void ScoutsAreSentToThePlayerNamed()
	{
		EntityPlayer player = TestGame.SpawnPlayer("Scouted");
		clearCreatures();
		Assert.Contains("Spawning scouts at " + player.position.x + ", " + player.position.y + ", " + player.position.z, run("aidspawnscouts Scouted"));
		EntityEnemy enemy = awaitHordeEnemy();
		Assert.NotNull(enemy);
		// They look around a spot 3 blocks from the player.
		Assert.True((enemy.InvestigatePosition - player.position).magnitude < 3.5f);
		TestGame.ClearCreatures();
	}

	[Theory]
	[InlineData("aidspawnscouts 1 2", "Invalid number of arguments, expected 0, 1 or 3, found 2.")]
	[InlineData("aidspawnscouts Nobody", "Couldn't match the player name or id provided.")]
	[InlineData("aidspawnscouts 1 x 3", "Error parsing x, y and z parameters.")]
	public void ScoutsNeedAPlayerOrAPlace(string _command, string _error)
	{
		TestGame.Server();
		Assert.Contains(_error, run(_command));
	}

	[Fact]
	public void AnAirDropLoadsTheLandOfItsCrates()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		List<ChunkManager.ChunkObserver> observers = GameManager.Instance.World.m_ChunkManager.m_ObservedEntities;
		int before = observers.Count;
		run("aidspawnairdrop");
		TestGame.Frames(1);
		// A crate lands 30 to 750 m from the players, with no entity to follow.
		ChunkManager.ChunkObserver landing = observers.Count > before ? observers[observers.Count - 1] : null;
		Assert.NotNull(landing);
		Assert.Equal(-1, landing.entityIdToSendChunksTo);
		Assert.True(new Vector2(landing.position.x - player.position.x, landing.position.z - player.position.z).magnitude >= 30f);
		GameManager.Instance.RemoveChunkObserver(landing);
	}
}
