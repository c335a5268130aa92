using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// The life of the player of the client hosting its own game: its kills count, it dies and comes
/// back through the Respawn window, it makes friends, and its death counts for its achievements.
/// </summary>
public class PlayerLifeTests
{
	// The player falls to its death (after the 30 ticks in which a second fall would not count);
	// frames run until the Respawn window closes on its own (no bedroll to choose).
	private static void dieAndRespawn(EntityPlayerLocal _player)
	{
		GUIWindowManager windows = GameManager.Instance.windowManager;
		TestGame.Frames(30);
		_player.DamageEntity(DamageSource.fall, 10000, false);
		Assert.True(_player.IsDead());
		TestGame.Frames(1);
		Assert.True(windows.IsWindowOpen(EnumNGUIWindow.Respawn.ToString()));
		for (int i = 0; i < 200 && windows.IsWindowOpen(EnumNGUIWindow.Respawn.ToString()); i++)
		{
			TestGame.Frames(1);
		}
		TestGame.Frames(1);
	}

	[Fact]
	public void AKillByThePlayersOwnHitCounts()
	{
		EntityPlayerLocal player = TestGame.Client();
		World world = GameManager.Instance.World;
		int kills = player.KilledZombies;
		Vector3 pos = player.position + new Vector3(2f, 0f, 0f);
		EntityAlive zombie = (EntityAlive)EntityFactory.CreateEntity(EntityClass.FromString("zombieMale"), pos);
		world.SpawnEntityInWorld(zombie);
		zombie.DamageEntity(new DamageSourceEntity(EnumDamageSourceType.Melee, player.entityId), 10000, false);
		Assert.True(zombie.IsDead());
		Assert.Equal(kills + 1, player.KilledZombies);
		TestGame.ClearCreatures();
	}

	[Fact]
	public void AHitHoldsThePlayersAttacksBackOnlyForAWhile()
	{
		EntityPlayerLocal player = TestGame.Client();
		// Its character, which plays the hit, is built in the next frame.
		TestGame.Frames(1);
		EntityAlive zombie = (EntityAlive)EntityFactory.CreateEntity(EntityClass.FromString("zombieMale"), player.position + new Vector3(2f, 0f, 0f));
		GameManager.Instance.World.SpawnEntityInWorld(zombie);
		player.DamageEntity(new DamageSourceEntity(EnumDamageSourceType.Melee, zombie.entityId), 5, false);
		TestGame.ClearCreatures();
		Assert.False(player.IsAttackValid());
		TestGame.Frames(20);
		Assert.True(player.IsAttackValid());
	}

	[Fact]
	public void ADeadPlayerComesBackAliveAtFullHealthOnceTheRespawnWindowCloses()
	{
		EntityPlayerLocal player = TestGame.Client();
		dieAndRespawn(player);
		Assert.False(GameManager.Instance.windowManager.IsWindowOpen(EnumNGUIWindow.Respawn.ToString()));
		Assert.False(player.IsDead());
		Assert.Equal((int)player.Stats.Health.Max, player.Health);
		Assert.Same(player, GameManager.Instance.World.GetLocalPlayer());
	}

	[Fact]
	public void TheHostedPlayerAndAJoinedPlayerBecomeFriends()
	{
		EntityPlayerLocal player = TestGame.Client();
		GameManager gameManager = GameManager.Instance;
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.Friends);
		TestGame.Frames(1);
		EntityPlayer joined = TestGame.SpawnPlayer("Friend", null, gameManager);
		PersistentPlayerData other = gameManager.persistentPlayers.GetPlayerDataFromEntityID(joined.entityId);
		gameManager.SendPlayerACLInvite(other);
		gameManager.ReplyToPlayerACLInvite(other.PlayerId, true);
		Assert.True(player.IsFriendsWith(joined));
		Assert.True(joined.IsFriendsWith(player));
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.Friends);
	}

	[Fact]
	public void ADeathCountsForTheDeathAchievementOnceSteamSentTheStats()
	{
		EntityPlayerLocal player = TestGame.Client();
		Callback<UserStatsReceived_t>.Raise(new UserStatsReceived_t { m_nGameID = 251570, m_eResult = EResult.k_EResultOK });
		dieAndRespawn(player);
		bool achieved;
		Assert.True(SteamUserStats.GetAchievement(EnumAchievmentManagerAchievement.Deaths1.ToString(), out achieved));
		Assert.True(achieved);
	}
}
