/*
 * Each test runs a console command through PanelConnection.Run, or through SdtdConsole.ExecuteSync
 * with a player's ClientInfo as the sender. Run queues the line and lets one frame pass before it
 * returns the lines written back. xUnit builds a new instance for every test, so the constructor's
 * TestGame.Server call comes before each one. A test checks one or more of three things: the
 * answer text, the game state afterwards, or the packages that ClientPackages.Holds finds sent to
 * a player's client. Holds compares those packages byte for byte after writing them out.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The commands that read or change the game the dedicated server runs: prefs and stats, the
/// players and what goes to their clients, the chunks, and the lists of what runs. (Time, saving,
/// entities and the AI director have theirs in WorldTests, EntityTests and AIDirectorTests.)
/// </summary>
public class ConsoleGameTests
{
	public ConsoleGameTests()
	{
		TestGame.Server();
	}

	[Fact]
	public void ShowGamePrefsByNameOrStart()
	{
		// The full pref name must give exactly one line. The prefix with a star only has to
		// include the ServerPort line among whatever else it matches.
		Assert.Equal(new[] { "GamePref.GameName = " + GamePrefs.GetString(EnumGamePrefs.GameName) }, PanelConnection.Run("showgameprefs gamename"));
		Assert.Contains("GamePref.ServerPort = " + GamePrefs.GetInt(EnumGamePrefs.ServerPort), PanelConnection.Run("sgp Server*"));
	}

	[Fact]
	public void SetGameStatThenShowIt()
	{
		// The stat is set by the command and then read back twice: from GameStats directly and
		// through the short name sgs. An unknown key is answered with a line of its own.
		Assert.Equal("Set DayLightLength = 12", PanelConnection.Run("setgamestat DayLightLength 12")[0]);
		Assert.Equal(12, GameStats.GetInt(EnumGameStats.DayLightLength));
		Assert.Equal(new[] { "GameStat.DayLightLength = 12" }, PanelConnection.Run("sgs DayLightLength"));
		Assert.Equal("Unknown stat key NoStat", PanelConnection.Run("setgamestat NoStat 1")[0]);
	}

	[Fact]
	public void ListPlayersShowsEachWithItsClient()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		ClientInfo client = ClientPackages.ClientOf(player);
		// A listplayers line must carry the entity id and also the client's id and ip. An lpi line
		// must end with the id and the name.
		Assert.Contains(PanelConnection.Run("listplayers"), _l => _l.Contains(". id=" + player.entityId + ", ") && _l.Contains("steamid=" + client.playerId + ", ip=" + client.ip));
		Assert.Contains(PanelConnection.Run("lpi"), _l => _l.EndsWith(". id=" + player.entityId + ", " + player.EntityName));
		// The last line of lp gives the total, which must match the world's player list count.
		Assert.Equal("Total of " + GameManager.Instance.World.Players.list.Count + " players in the game.", PanelConnection.Run("lp")[^1]);
	}

	[Fact]
	public void PersistentPlayerListCountsThePlayers()
	{
		// The first line must equal this text exactly, which ends right after "time ".
		Assert.Equal(GameManager.Instance.persistentPlayers.Players.Count + " total, last saved at time ", PanelConnection.Run("pplist")[0]);
	}

	/// <summary>
	/// Only the start of the first output line is checked. An hour of 24 is refused with a message.
	/// A word that is not true or false makes ta_setclosed fail, which the console reports with its
	/// generic failure line.
	/// </summary>
	[Theory]
	[InlineData("mem", "time: ")]
	[InlineData("memclient", "time: ")]
	[InlineData("lt", "Active threads:")]
	[InlineData("listgo", "Total of ")]
	[InlineData("si", "deviceModel: ")]
	[InlineData("aiwhtime", "Next wandering horde in ")]
	[InlineData("wup", "max updates per second ")]
	[InlineData("export_icons", "/GUI/Icons/: Could not find object.")]
	[InlineData("settime 3 24 0", "The hour must be 23 or less.")]
	[InlineData("ta_setclosed maybe", "*** ERROR: Executing command 'ta_setclosed' failed: ")]
	public void ServerCommandAnswers(string _line, string _start)
	{
		Assert.StartsWith(_start, PanelConnection.Run(_line)[0]);
	}

	[Fact]
	public void VersionGivesTheGamesVersion()
	{
		Assert.Equal(new[] { "Game Version: " + Constants.cVersion + " Compatibility Version: " + Constants.cCompatibilityVersion }, PanelConnection.Run("version"));
	}

	[Fact]
	public void ChunkCacheAndChunkDataShowThePlayersChunks()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		// Five frames pass before chunkcache is asked, so that chunks around the new player are
		// loaded. In the cd output a chunk line follows the player's name. If the name is missing,
		// IndexOf gives -1, and index 0 is the line checked.
		TestGame.Frames(5);
		Assert.DoesNotContain("Chunks in cache: 0", PanelConnection.Run("chunkcache"));
		List<string> lines = PanelConnection.Run("cd");
		Assert.StartsWith(" Chunk: ", lines[lines.IndexOf("Player: " + player.EntityName) + 1]);
	}

	[Fact]
	public void RepairChunkDensityMarksTheChunkModified()
	{
		TestGame.SpawnPlayer();
		TestGame.Frames(5);
		Chunk chunk = (Chunk)GameManager.Instance.World.GetChunkFromWorldPos(0, 0, 0);
		// The flag is cleared first so that only the repair run can set it. rcd without a third
		// word prints nothing; the run with one reports the repair.
		chunk.isModified = false;
		Assert.Empty(PanelConnection.Run("rcd 0 0"));
		Assert.Equal("Executed repair attempt on chunk! Chunk will automatically save within the next couple of minutes (or when exiting the game).", PanelConnection.Run("repairchunkdensity 0 0 fix")[0]);
		Assert.True(chunk.isModified);
	}

	[Fact]
	public void WaterSetSetsTheUpdatesPerSecond()
	{
		PanelConnection.Run("wup set 7");
		Assert.Equal(7, BlockLiquidv2.blockUpdatesPerSecond);
	}

	[Fact]
	public void TeleportOfAPlayerIsSentToItsClient()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		ClientInfo client = ClientPackages.ClientOf(player);
		// The client is added as an admin with level 0 before it sends tp and tele. With a client
		// as sender, ExecuteSync returns no lines, and the move goes out as a teleport package.
		GameManager.Instance.adminTools.AddAdmin(client.playerId, 0, false);
		Assert.Empty(SdtdConsole.Instance.ExecuteSync("tp 10 20 30", client));
		Assert.True(ClientPackages.Holds(client, new NetPackageTeleportPlayer(new Vector3(10, 20, 30))));
		EntityPlayer other = TestGame.SpawnPlayer("Teleported");
		ClientInfo otherClient = ClientPackages.ClientOf(other);
		SdtdConsole.Instance.ExecuteSync("tele teleported 1 2 3", client);
		// The name matches even though the case differs. The offset is added to the target's
		// position truncated to ints: at x = 5.7 the expected x is 5 + 1 = 6.
		Assert.True(ClientPackages.Holds(otherClient, new NetPackageTeleportPlayer(new Vector3((int)other.position.x + 1, (int)other.position.y + 2, (int)other.position.z + 3))));
		SdtdConsole.Instance.ExecuteSync("tele " + client.entityId + " teleported", client);
		// Teleporting one player to another player's name places it at that player's position,
		// raised by 1 and moved 1 along z.
		Assert.True(ClientPackages.Holds(client, new NetPackageTeleportPlayer(other.GetPosition() + new Vector3(0f, 1f, 1f))));
	}

	[Fact]
	public void SetPosSendsAPlayerBesideAnother()
	{
		ClientInfo client = ClientPackages.ClientOf(TestGame.SpawnPlayer());
		EntityPlayer other = TestGame.SpawnPlayer("Beside");
		Assert.Empty(PanelConnection.Run("setpos " + client.entityId + " beside"));
		Assert.True(ClientPackages.Holds(client, new NetPackageTeleportPlayer(other.GetPosition() + new Vector3(0f, 1f, 1f))));
	}

	[Fact]
	public void BuffPlayerAndDebuffPlayerAreRunByThePlayersClient()
	{
		ClientInfo client = ClientPackages.ClientOf(TestGame.SpawnPlayer());
		// buffplayer takes the player id and debuffplayer the entity id. Both reach the client as
		// client console commands, and buff becomes "buffc".
		PanelConnection.Run("buffplayer " + client.playerId + " firstAid");
		PanelConnection.Run("debuffplayer " + client.entityId + " firstAid");
		Assert.True(ClientPackages.Holds(client, new NetPackageConsoleCmdClient("buffc firstAid", true)));
		Assert.True(ClientPackages.Holds(client, new NetPackageConsoleCmdClient("debuff firstAid", true)));
	}

	[Fact]
	public void ServerMessageGoesToTheChat()
	{
		// The log is hooked, so the chat line shows up in it. The lines are joined so that a match
		// on any one of them counts.
		Assert.Contains("Chat: '${2}': hello all", string.Join("|", PanelConnection.Run("sm \"hello all\"", true)));
		Assert.Equal("Wrong number of arguments, expected 1, found 0.", PanelConnection.Run("sm")[0]);
	}

	[Fact]
	public void UpdateLightOnAllRuns()
	{
		// Updating the light on all chunks gives no output at all.
		Assert.Empty(PanelConnection.Run("ulo all"));
	}
}
