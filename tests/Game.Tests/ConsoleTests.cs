using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A console connection like the control panel: its lines are queued for the console, run on the
/// next frame, and the output comes back to it.
/// </summary>
public class PanelConnection : ConsoleConnectionAbstract
{
	public readonly List<string> Lines = new List<string>();

	public override void SendLines(List<string> _output)
	{
		Lines.AddRange(_output);
	}

	public override void SendLine(string _text)
	{
		Lines.Add(_text);
	}

	public override void SendLog(string _msg, string _trace, LogType _type)
	{
		if (IsLogLevelEnabled(_type))
		{
			Lines.Add(_msg);
		}
	}

	public override string GetDescription()
	{
		return "test panel";
	}

	// With _log the connection is sent the log too, as the server sends it to the control panel.
	public static List<string> Run(string _line, bool _log = false)
	{
		PanelConnection connection = new PanelConnection();
		if (_log)
		{
			Application.logMessageReceived += connection.SendLog;
		}
		SdtdConsole.Instance.ExecuteAsync(_line, connection);
		TestGame.Frames(1);
		Application.logMessageReceived -= connection.SendLog;
		return connection.Lines;
	}
}

/// <summary>
/// The packages the server sent to a test player's client.
/// </summary>
public static class ClientPackages
{
	public static ClientInfo ClientOf(EntityPlayer _player)
	{
		return SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForEntityId(_player.entityId);
	}

	// Whether a package with the same content was sent to the client.
	public static bool Holds(ClientInfo _client, NetPackage _expected)
	{
		return ((TestClient)_client.network).Packages.Exists(_p => _p.GetType() == _expected.GetType() && bytes(_p).SequenceEqual(bytes(_expected)));
	}

	private static byte[] bytes(NetPackage _package)
	{
		MemoryStream stream = new MemoryStream();
		_package.write(new BinaryWriter(stream));
		return stream.ToArray();
	}
}

public class ConsoleTests
{
	[Fact]
	public void UnknownCommandIsAnswered()
	{
		Assert.Equal(new[] { "*** ERROR: unknown command 'nosuch'" }, PanelConnection.Run("nosuch 1"));
	}

	[Fact]
	public void QuotedParameterStaysOneWord()
	{
		Assert.Equal("Set ServerName = My Server", PanelConnection.Run("setgamepref ServerName \"My Server\"")[0]);
		Assert.Equal("My Server", GamePrefs.GetString(EnumGamePrefs.ServerName));
	}

	[Fact]
	public void FailingCommandIsReportedToItsSender()
	{
		Assert.StartsWith("*** ERROR: Executing command 'ulo' failed: ", PanelConnection.Run("ulo all x")[0]);
	}

	// "se" is the only name of selfexp; saveworld and spawnentity keep their other names. The usage
	// texts of showgameprefs and showgamestats spell "sgp" and "sgs".
	[Fact]
	public void SharedNamesGoToTheCommandsTheyBelongTo()
	{
		Assert.IsType<ConsoleCmdSelfExp>(SdtdConsole.Instance.GetCommand("se"));
		Assert.IsType<ConsoleCmdSaveWorld>(SdtdConsole.Instance.GetCommand("saveworld"));
		Assert.IsType<ConsoleCmdSpawnEntity>(SdtdConsole.Instance.GetCommand("SpawnEntity"));
		Assert.IsType<ConsoleCmdGetGamePrefs>(SdtdConsole.Instance.GetCommand("sgp"));
		Assert.IsType<ConsoleCmdGetGameStats>(SdtdConsole.Instance.GetCommand("sgs"));
	}

	[Fact]
	public void HelpListsEveryCommandAndExplainsOne()
	{
		List<string> lines = PanelConnection.Run("help");
		Assert.Equal(74, SdtdConsole.Instance.GetCommands().Count);
		foreach (IConsoleCommand command in SdtdConsole.Instance.GetCommands())
		{
			Assert.Contains(" " + string.Join(" ", command.GetCommands()) + " => " + command.GetDescription().TrimEnd(), lines);
		}
		Assert.Equal(new[] { "*** Command: ban ***", new ConsoleCmdBan().GetHelp() }, PanelConnection.Run("help ban"));
	}

	// What a player types in its game's console comes to the server as a package, and the output
	// goes back to it.
	[Fact]
	public void CommandFromAClientIsAnsweredToIt()
	{
		ClientInfo client = ClientPackages.ClientOf(TestGame.SpawnPlayer());
		NetPackageConsoleCmdServer package = new NetPackageConsoleCmdServer(client.entityId, "help version");
		package.Sender = client;
		package.ProcessPackage(GameManager.Instance.World, GameManager.Instance);
		Assert.True(ClientPackages.Holds(client, new NetPackageConsoleCmdClient(PanelConnection.Run("help version"), false)));
	}

	// On a server a player's client runs a client command itself; the server only hands it on.
	[Fact]
	public void ClientCommandOfAPlayerIsSentToItsClient()
	{
		ClientInfo client = ClientPackages.ClientOf(TestGame.SpawnPlayer());
		GameManager.Instance.adminTools.AddAdmin(client.playerId, 0, false);
		Assert.Empty(SdtdConsole.Instance.ExecuteSync(" starve  10 ", client));
		Assert.True(ClientPackages.Holds(client, new NetPackageConsoleCmdClient("starve  10", true)));
	}

	[Fact]
	public void LogLevelChoosesWhatTheConnectionIsSent()
	{
		PanelConnection connection = new PanelConnection();
		Application.logMessageReceived += connection.SendLog;
		SdtdConsole.Instance.ExecuteAsync("loglevel all off", connection);
		SdtdConsole.Instance.ExecuteAsync("loglevel warn on", connection);
		TestGame.Frames(1);
		Assert.Equal(new[] { "Disabling logging to client for all log levels.", "Enabling logging to client for log level Warning only." }, connection.Lines.GetRange(connection.Lines.Count - 2, 2));
		connection.Lines.Clear();
		Log.Out("plain line");
		Log.Error("bad line");
		Log.Warning("warning line");
		Application.logMessageReceived -= connection.SendLog;
		Assert.Single(connection.Lines);
		Assert.EndsWith("warning line", connection.Lines[0]);
		Assert.Equal("Logging to client not supported, instead open the dedicated servers console", SdtdConsole.Instance.ExecuteSync("loglevel all on", null)[0]);
	}
}
