/*
 * Drives the admin, ban, command-permission and kick commands through PanelConnection.Run on a
 * running server and compares the exact answers they print. The tests read the admin file straight
 * from disc to check what each command saved there, and one test writes that file to check that
 * the server picks up changes. Other tests call the admin tools directly to set up whitelist,
 * admin or permission entries, then check what login or the console does for a spawned player.
 * Each test removes the entries it added so that later tests start from the same file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>
/// The admin commands on the running dedicated server, with the admin file they keep, and the
/// permissions the console checks for a client.
/// </summary>
public class ConsoleAdminTests
{
	/// <summary>
	/// Every test needs the running server, since the commands act on its admin tools.
	/// </summary>
	public ConsoleAdminTests()
	{
		TestGame.Server();
	}

	private static string adminFile()
	{
		// The admin file lives in the save game folder under the name set in the game prefs.
		return File.ReadAllText(GamePrefs.GetString(EnumGamePrefs.SaveGameFolder) + "/" + GamePrefs.GetString(EnumGamePrefs.AdminFileName));
	}

	[Fact]
	public void AdminAddIsSavedThenRemoved()
	{
		// The role is empty and the level is 10, exactly as the add command below writes them.
		string entry = "<admin steamID=\"76561198999999011\" role=\"\" permission_level=\"10\"/>";
		Assert.Equal("Player \"76561198999999011\" was added as admin with permission level 10.", PanelConnection.Run("admin add 76561198999999011 10")[0]);
		Assert.Contains(entry, adminFile());
		// The list prints the level and id in fixed columns, so the spacing is part of the
		// expected line.
		Assert.Contains("   10    76561198999999011", PanelConnection.Run("admin list"));
		PanelConnection.Run("admin remove 76561198999999011");
		Assert.False(GameManager.Instance.adminTools.IsAdmin("76561198999999011"));
		Assert.DoesNotContain(entry, adminFile());
	}

	[Theory]
	[InlineData("admin add Nobody 0", "\"Nobody\" is not a valid entity id, player name or player id.")]
	[InlineData("admin add 76561198999999011 high", "Permission level \"high\" is not a valid integer.")]
	[InlineData("admin grant", "Unknown command \"grant\".")]
	[InlineData("ban add 76561198999999012 2 fortnights", "Invalid length of time: fortnights, expected years, months, weeks, days, hours or minutes.")]
	[InlineData("ban remove 123", "Invalid user id '123', expected a string.")]
	[InlineData("cp add nosuch 10", "Command string 'nosuch' does not match any command.")]
	public void WrongParameterGetsTheCommandsAnswer(string _line, string _answer)
	{
		// A wrong argument gives a single answer line and nothing more.
		Assert.Equal(new[] { _answer }, PanelConnection.Run(_line));
	}

	[Fact]
	public void BanIsSavedWithItsEndAndReason()
	{
		List<string> lines = PanelConnection.Run("ban add 76561198999999012 2 days \"griefing the base\"");
		Assert.StartsWith("User '76561198999999012' has been banned until ", lines[0]);
		DateTime until;
		string reason;
		Assert.True(GameManager.Instance.adminTools.IsBanned("76561198999999012", out until, out reason));
		Assert.Equal("griefing the base", reason);
		// Two days are 48 hours; the range allows for the time the command and the test take.
		Assert.InRange((until - DateTime.Now).TotalHours, 47.9, 48.1);
		// The end date is written with the game's standard culture, so the test formats it the
		// same way.
		Assert.Contains("<blacklist steamID=\"76561198999999012\" unbandate=\"" + until.ToString(Utils.StandardCulture) + "\" reason=\"griefing the base\" />", adminFile());
		PanelConnection.Run("ban remove 76561198999999012");
		Assert.False(GameManager.Instance.adminTools.IsBanned("76561198999999012"));
	}

	// The file can be changed while the server runs: the admin tools read it again. (Written in
	// one piece, so that it changes once.)
	[Fact]
	public void AdminFileChangedOnDiskIsReadAgain()
	{
		string path = GamePrefs.GetString(EnumGamePrefs.SaveGameFolder) + "/" + GamePrefs.GetString(EnumGamePrefs.AdminFileName);
		string until = DateTime.Now.AddDays(3).ToString(Utils.StandardCulture);
		// An admin and a ban are inserted before the closing tags of their sections.
		byte[] text = System.Text.Encoding.UTF8.GetBytes(adminFile().Replace("</admins>", "<admin steamID=\"76561198999999013\" permission_level=\"5\"/></admins>")
			.Replace("</blacklist>", "<blacklist steamID=\"76561198999999015\" unbandate=\"" + until + "\" reason=\"spam\"/></blacklist>"));
		// Opening the existing file for writing overwrites it from the start; the new text is
		// longer than the old, so all of it is replaced.
		using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Write))
		{
			stream.Write(text, 0, text.Length);
		}
		// The change is picked up in the background: this waits up to 100 times 50 ms, five
		// seconds, for the admin to appear.
		for (int i = 0; i < 100 && !GameManager.Instance.adminTools.IsAdmin("76561198999999013"); i++)
		{
			System.Threading.Thread.Sleep(50);
		}
		Assert.Equal(5, GameManager.Instance.adminTools.GetAdminToolsClientInfo("76561198999999013").PermissionLevel);
		Assert.True(GameManager.Instance.adminTools.IsBanned("76561198999999015"));
		// The added entries are removed so that later tests see the file as before.
		GameManager.Instance.adminTools.RemoveAdmin("76561198999999013", false);
		GameManager.Instance.adminTools.RemoveBan("76561198999999015");
	}

	[Fact]
	public void PlayerOffTheWhitelistIsRefusedAtLogin()
	{
		ClientInfo client = ClientPackages.ClientOf(TestGame.SpawnPlayer());
		// Adding a different id makes the whitelist non-empty, which leaves the spawned player off
		// it.
		GameManager.Instance.adminTools.AddWhitelist("76561198999999014", false);
		List<string> log = new List<string>();
		UnityEngine.Application.LogCallback keep = (_msg, _trace, _type) => log.Add(_msg);
		UnityEngine.Application.logMessageReceived += keep;
		// The login is called directly with the player's own name and id, as its client would send
		// them.
		GameManager.Instance.PlayerLoginRPC(client, client.playerName, client.playerId, string.Empty, Constants.cCompatibilityVersion);
		UnityEngine.Application.logMessageReceived -= keep;
		// The entry is removed before the asserts, so a failing assert still leaves the whitelist
		// empty.
		GameManager.Instance.adminTools.RemoveWhitelist("76561198999999014", false);
		Assert.Contains(log, _l => _l.EndsWith("Kicking player " + client + ": not on the whitelist"));
		Assert.Null(SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForPlayerId(client.playerId));
	}

	[Fact]
	public void CommandPermissionIsKeptUnderTheNameGivenAndRemovedByAnyName()
	{
		// The answer is compared as printed, including the spelling of parmission.
		Assert.Equal("Added command permission for 'gt' with parmission level 100", PanelConnection.Run("cp add gt 100")[0]);
		// The permission is found when looked up by either of the command's names.
		Assert.Equal(100, GameManager.Instance.adminTools.GetAdminToolsCommandPermission(new[] { "gettime", "gt" }).PermissionLevel);
		Assert.Contains("   100           gt", PanelConnection.Run("cp list"));
		// Adding under gt and then removing under gettime shows that any of the command's names
		// reaches the entry.
		PanelConnection.Run("cp remove gettime");
		Assert.False(GameManager.Instance.adminTools.IsPermissionDefinedForCommand(new[] { "gt", "getTime" }));
	}

	// A player runs what its level allows: a command's default level, or the level the admin file
	// gives the command.
	[Fact]
	public void ClientRunsWhatItsPermissionLevelAllows()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		ClientInfo client = ClientPackages.ClientOf(player);
		// By default the player may run gettime but not mem.
		Assert.Equal("*** ERROR: Executing command 'mem' denied: you do not have permission", SdtdConsole.Instance.ExecuteSync("mem", client)[0]);
		Assert.StartsWith("Day ", SdtdConsole.Instance.ExecuteSync("gettime", client)[0]);
		GameManager.Instance.adminTools.AddAdmin(client.playerId, 100, false);
		GameManager.Instance.adminTools.AddCommandPermission("mem", 100, false);
		GameManager.Instance.adminTools.AddCommandPermission("gettime", 50, false);
		Assert.StartsWith("time: ", SdtdConsole.Instance.ExecuteSync("mem", client)[0]);
		// A lower number is the higher permission: a level 100 player may run mem at 100 but not
		// gettime at 50.
		Assert.StartsWith("*** ERROR", SdtdConsole.Instance.ExecuteSync("gettime", client)[0]);
		// The permissions and the admin are removed so that later tests see the defaults again.
		GameManager.Instance.adminTools.RemoveCommandPermission(new[] { "mem", "gettime" }, false);
		GameManager.Instance.adminTools.RemoveAdmin(client.playerId, false);
	}

	[Fact]
	public void KickDisconnectsThePlayer()
	{
		ClientInfo client = ClientPackages.ClientOf(TestGame.SpawnPlayer("KickMe"));
		// The lower-case name kickme still finds the player named KickMe.
		Assert.Equal("Kicking 'KickMe' with message 'bye'.", PanelConnection.Run("kick kickme bye")[0]);
		// The kick takes effect in the next frame, so one frame is run before the client is looked
		// up.
		TestGame.Frames(1);
		Assert.Null(SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForPlayerId(client.playerId));
	}

	[Fact]
	public void KickAllDisconnectsEveryPlayer()
	{
		TestGame.SpawnPlayer();
		TestGame.SpawnPlayer();
		int players = GameManager.Instance.World.Players.list.Count;
		// One kicking line is expected for each player counted just before.
		Assert.Equal(players, PanelConnection.Run("kickall bye").FindAll(_l => _l.StartsWith("Kicking '") && _l.EndsWith("' with message 'bye'.")).Count);
		TestGame.Frames(1);
		Assert.Empty(GameManager.Instance.World.Players.list);
	}
}
