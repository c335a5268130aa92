/*
 * Runs the Player as a separate dotnet process with a given command line and checks what it logs.
 * Two further tests run in this process through TestGame instead. player starts the process with
 * its own user folder and ports, and collects stdout and stderr into one text. It stops the
 * process with SIGTERM once a given marker line appears, the process exits, or 90 seconds pass,
 * and appends the exit code. assertInOrder then checks that the expected lines appear in that
 * order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The program's start as a user starts it: the Player as a process of its own.
/// </summary>
public class StartTests
{
	/// <summary>
	/// The server tests wait for this line, and the mod test also asserts it comes after the mod's
	/// start hook.
	/// </summary>
	private const string cReady = "Dedicated server ready";

	private const string cCommandLineError = "C O M M A N D L I N E   E R R O R";

	/// <summary>
	/// Signals through libc, because Process.Kill sends SIGKILL on Unix and the game would not run
	/// its shutdown.
	/// </summary>
	[DllImport("libc")]
	private static extern int kill(int _pid, int _signal);

	/// <summary>
	/// One case gives a game name with a '#' and a space, and the other gives no game name at all.
	/// In both the process must print the command-line error and exit with code 0 before it loads
	/// any data.
	/// </summary>
	[Theory]
	[InlineData("-gamename=#1 bad")]
	[InlineData("-maxPlayers=4")]
	public void BadOrMissingGameNameStopsTheServerWithTheCommandLineError(string _arg)
	{
		// The ready line is never reached here, so the wait in player ends when the process exits
		// by itself.
		string log = player(null, cReady, "-dedicated", _arg, "-port=" + TestGame.FreePort());
		assertInOrder(log, cCommandLineError, "exit code 0");
		Assert.DoesNotContain("Loaded data", log);
	}

	[Fact]
	public void GameModeNumberChoosesTheModeOfThatId()
	{
		// The mode is given as its numeric id, and the log must name the mode class of that id.
		string log = player(null, "GameMode:", "-dedicated", "-gamename=MyGame", "-gamemode=" + (int)EnumGameMode.EditWorld, "-port=" + TestGame.FreePort());
		Assert.Contains("GameMode: GameModeEditWorld", log);
	}

	// The password given to connect with is not logged.
	[Fact]
	public void ClientStopsAtTheAccountWindowAsSteamRefusesTheSignIn()
	{
		string log = player(null, "Window AccountSteam opened", "-Password", "secret");
		Assert.Contains("Window AccountSteam opened", log);
		Assert.DoesNotContain("Window TitleMenu opened", log);
		Assert.DoesNotContain("secret", log);
	}

	// The README's start, with a mod in the game folder's Mods.
	[Fact]
	public void DedicatedServerStartsWithItsModsAndStopsWhenTheServiceStopsIt()
	{
		// The temporary game folder's Data holds symbolic links to the repository's data entries,
		// so Mods can sit beside it without copying the data.
		string gameDir = Directory.CreateTempSubdirectory("game-mods-").FullName;
		Directory.CreateDirectory(gameDir + "/Data");
		foreach (string entry in Directory.GetFileSystemEntries(Application.dataPath))
		{
			Directory.CreateSymbolicLink(gameDir + "/Data/" + Path.GetFileName(entry), entry);
		}
		string mod = Directory.CreateDirectory(gameDir + "/Mods/TestMod/XML").Parent.FullName;
		File.WriteAllText(mod + "/XML/ModInfo.xml", "<xml><ModInfo><Name value=\"TestMod\"/></ModInfo></xml>");
		// The test assembly, which holds TestMod, is copied in as the mod's dll.
		File.Copy(typeof(TestMod).Assembly.Location, mod + "/TestMod.dll");
		string log = player(gameDir, cReady, "-dedicated", "-gamename=MyGame", "-port=" + TestGame.FreePort());
		// World saved and GameShutdown come only after the SIGTERM that player sends on the ready
		// line.
		assertInOrder(log, "Version:", "System Information", "Commandline arguments:", "TestMod: GameAwake", "TestMod: GameUpdate", "Loaded data",
			"TestMod: GameStartDone", cReady, "World saved", "TestMod: GameShutdown", "exit code 0");
	}

	[Fact]
	public void ServerSpawnsAJoiningClientsPlayerAndTellsTheClientItsEntity()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		ClientInfo cInfo = ConnectionManager.Instance.GetClientInfoForEntityId(player.entityId);
		Assert.Same(player, TestGame.Server().World.GetEntity(cInfo.entityId));
		// The server's packages to this client are recorded by TestClient, so the player-id
		// package shows the client was told its entity.
		Assert.Contains(((TestClient)cInfo.network).Packages, _p => _p is NetPackagePlayerId);
	}

	[Fact]
	public void HostedGamesPlayerStandsOnTheGroundAfterFrames()
	{
		EntityPlayerLocal player = TestGame.Client();
		// 100 frames at the default 0.05 s step give the player 5 seconds to fall and settle.
		TestGame.Frames(100);
		Vector3i feet = player.GetBlockPosition();
		Assert.True(player.onGround, "at " + player.position);
		// The feet block is one above the terrain height at that column.
		Assert.Equal(player.world.GetHeight(feet.x, feet.z) + 1, feet.y);
	}

	private static void assertInOrder(string _log, params string[] _lines)
	{
		// Each search starts just past the previous match. For example, with lines "a" and "b" in
		// the log "b a b", "a" is found at 2, and "b" is then searched from 3 and found at 4.
		int at = 0;
		foreach (string line in _lines)
		{
			int found = _log.IndexOf(line, at, StringComparison.Ordinal);
			Assert.True(found >= 0, "'" + line + "' missing after position " + at + " in:\n" + _log);
			at = found + line.Length;
		}
	}

	// Runs the Player (game folder _gameDir, else the repository) on its own user folder and
	// control panel port until it prints _until or ends, then stops it as a service stop does
	// (SIGTERM); returns what it printed, with its exit code.
	private static string player(string _gameDir, string _until, params string[] _args)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet");
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		foreach (string arg in _args)
		{
			info.ArgumentList.Add(arg);
		}
		string userDir = Directory.CreateTempSubdirectory("game-user-").FullName;
		// A fresh user folder whose PlayerPrefs sets a free control-panel port, so a run does not
		// collide with another Player or a leftover one.
		File.WriteAllText(userDir + "/PlayerPrefs.txt", "i\tControlPanelPort\t" + TestGame.FreePort() + "\n");
		info.Environment["GAME_USER_DIR"] = userDir;
		if (_gameDir != null)
		{
			info.Environment["GAME_DIR"] = _gameDir;
		}
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		StringBuilder output = new StringBuilder();
		ManualResetEventSlim reached = new ManualResetEventSlim();
		DataReceivedEventHandler onLine = delegate(object _sender, DataReceivedEventArgs _e)
		{
			// The output and error handlers run on other threads, so the shared builder is locked
			// on each append and on the final read.
			lock (output)
			{
				output.AppendLine(_e.Data);
			}
			// Data is null when a stream closes, so only real lines can match the marker.
			if (_e.Data != null && _e.Data.Contains(_until))
			{
				reached.Set();
			}
		};
		using (Process process = Process.Start(info))
		{
			process.OutputDataReceived += onLine;
			process.ErrorDataReceived += onLine;
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			Stopwatch watch = Stopwatch.StartNew();
			// Polls every 100 ms and ends on the marker, on exit, or after 90 seconds.
			while (!reached.Wait(100) && !process.HasExited && watch.Elapsed.TotalSeconds < 90)
			{
			}
			if (!process.HasExited)
			{
				kill(process.Id, 15);
			}
			// Gives the process 30 s to shut down after the signal, then kills it and its child
			// processes.
			if (!process.WaitForExit(30000))
			{
				process.Kill(true);
			}
			// The WaitForExit overload without a timeout also waits for the redirected output to
			// be fully read, so the returned text is complete.
			process.WaitForExit();
			Directory.Delete(userDir, true);
			lock (output)
			{
				return output.Append("exit code " + process.ExitCode).ToString();
			}
		}
	}
}
