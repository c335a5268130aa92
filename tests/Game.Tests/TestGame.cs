using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: the game folder is the repository's, what the game writes goes to a fresh
/// folder of this run, the game's data is loaded once, and frames run as the Player runs them.
/// </summary>
public static class TestGame
{
	private static bool bDataLoaded;

	private static GameManager server;

	private static bool bServerFailed;

	private static int players;

	private static GameManager client;

	[ModuleInitializer]
	internal static void SetFolders()
	{
		string userDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(userDir);
		Environment.SetEnvironmentVariable("GAME_USER_DIR", userDir);
	}

	// The game's data from Data/Config, loaded as the dedicated server loads it at start.
	public static void Data()
	{
		if (!bDataLoaded)
		{
			GameManager.IsDedicatedServer = true;
			MeshDescriptionCollection meshes = new GameObject("MeshDescriptionCollection").AddComponent<MeshDescriptionCollection>();
			WorldStaticData.Init(false, meshes, true);
			bDataLoaded = true;
		}
	}

	// The dedicated server, started in this process as the Player starts it (once a run, again
	// after the client took the process over; on free ports); returns when it has logged its
	// ready line. The game parses the command line once a process, so this parses the server's
	// before the scene would parse the test host's.
	public static GameManager Server()
	{
		if (server == null || GameManager.Instance != server)
		{
			Assert.False(bServerFailed, "the dedicated server did not start (see the first test that asked for it)");
			bServerFailed = true;
			leaveGame();
			bool ready = false;
			Application.LogCallback onLog = delegate(string _text, string _stack, LogType _type)
			{
				ready |= _text.Contains("Dedicated server ready");
			};
			Application.logMessageReceived += onLog;
			GameManager.IsDedicatedServer = true;
			GamePrefs.Set(EnumGamePrefs.ControlPanelPort, FreePort());
			new GameStartupHelper().ParseCommandLine(new string[] { "-dedicated", "-gamename=Tests", "-port=" + FreePort() });
			// After the client's start parsed the command line, its game name and port are set as
			// the server's would set them, so that the server does not play on the client's save.
			GamePrefs.Set(EnumGamePrefs.GameName, "Tests");
			GamePrefs.Set(EnumGamePrefs.ServerPort, FreePort());
			dropPlatform();
			EngineLoop.LoadLevelHandler = Scenes.Build;
			Application.LoadLevel(Scenes.Dedicated);
			for (int i = 0; i < 1000 && !ready; i++)
			{
				Frames(1);
			}
			Application.logMessageReceived -= onLog;
			Assert.True(ready, "the dedicated server did not reach its ready line");
			server = GameManager.Instance;
			bServerFailed = false;
			bDataLoaded = true;
		}
		return server;
	}

	// A player spawned on the server (or the game _host runs) as a joining client's player is once
	// the client is in (tests begin behind its sign-in, which Steam refuses here), with the client's
	// profile (a new one by default). The client's end is a TestClient.
	public static EntityPlayer SpawnPlayer(string _name = "Tester", PlayerProfile _profile = null, GameManager _host = null)
	{
		GameManager gameManager = _host ?? Server();
		TestClient client = new TestClient();
		ClientInfo cInfo = new ClientInfo();
		cInfo.network = client;
		cInfo.netConnection = new INetConnection[] { client, client };
		cInfo.playerId = "7656119800000" + (++players).ToString("0000");
		cInfo.playerName = _name;
		ConnectionManager.Instance.AddClient(cInfo);
		gameManager.RequestToEnterGame(cInfo);
		gameManager.RequestToSpawnPlayer(cInfo, 2, _profile ?? new PlayerProfile());
		return (EntityPlayer)gameManager.World.GetEntity(cInfo.entityId);
	}

	// The client as the Player starts it (its MainMenu scene loads the data and the XUi windows),
	// up to the account window where Steam's refusal stops it. Data loaded the server's way are
	// dropped, so that the client's start loads its own.
	private static GameManager startClient()
	{
		if (client == null || GameManager.Instance != client)
		{
			leaveGame();
			if (bDataLoaded)
			{
				WorldStaticData.Cleanup();
			}
			GameManager.IsDedicatedServer = false;
			dropPlatform();
			EngineLoop.LoadLevelHandler = Scenes.Build;
			Application.LoadLevel(Scenes.MainMenu);
			client = GameManager.Instance;
			for (int i = 0; i < 1000 && !client.windowManager.IsWindowOpen(EnumNGUIWindow.AccountSteam.ToString()); i++)
			{
				Frames(1);
			}
			bDataLoaded = true;
		}
		return client;
	}

	// The client's title menu, opened as a sign-in opens it (a game the client runs is left first).
	public static GUIWindowManager Menu()
	{
		GUIWindowManager windows = startClient().windowManager;
		leaveGame();
		windows.CloseAllOpenWindows();
		windows.Open(EnumNGUIWindow.TitleMenu.ToString(), true, false, true);
		Frames(1);
		return windows;
	}

	// The client hosting a game as the new game window starts one; returns the player it is
	// played by, with no creature about that came for it in an earlier test.
	public static EntityPlayerLocal Client()
	{
		if (startClient().World == null)
		{
			GamePrefs.Set(EnumGamePrefs.ServerPort, FreePort());
			Assert.Equal(NetworkConnectionError.NoError, Steam.Network.StartServers(string.Empty));
		}
		ClearCreatures();
		return client.World.GetLocalPlayer();
	}

	// The platform (input, user profiles, achievements) is set up once a process, for the kind of
	// game it starts: the other start's goes first, as if this process had just begun.
	private static void dropPlatform()
	{
		if (Platform.UserProfiles == null)
		{
			return;
		}
		Platform.Destroy();
		UnityEngine.Object.DestroyImmediate(GameObject.Find("PC_HELPER"));
		UnityEngine.Object.DestroyImmediate(GameObject.Find(typeof(UserProfileManagerPC).Name));
		if (AchievementManagerPCSteam.Instance != null)
		{
			AchievementManagerPCSteam.Destroy();
		}
		else
		{
			AchievementManagerPCStub.Destroy();
		}
	}

	// The game that the other start (server or client) runs in this process is left first, as
	// quitting to the title menu leaves it.
	private static void leaveGame()
	{
		if (GameManager.Instance != null && GameManager.Instance.World != null)
		{
			GameManager.Instance.Disconnect();
		}
	}

	public static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	// Only the living players stay, so that one test's creatures do not meddle with the next; the
	// others despawn, which frees their places for new biome creatures (a test client's player that
	// creatures killed would lie there for good, since its client never respawns it).
	public static void ClearCreatures()
	{
		World world = GameManager.Instance.World;
		foreach (Entity entity in new List<Entity>(world.Entities.list))
		{
			if (!(entity is EntityPlayer) || (entity.IsDead() && !(entity is EntityPlayerLocal)))
			{
				world.RemoveEntity(entity.entityId, EnumRemoveEntityReason.Despawned);
			}
		}
	}

	public static void Frames(int _count, float _deltaTime = 0.05f)
	{
		for (int i = 0; i < _count; i++)
		{
			EngineLoop.RunFrame(_deltaTime);
		}
	}
}

/// <summary>
/// A test client's end of its connection to the server: keeps the packages the server sends it;
/// nothing comes back, and dropping it just lets it go.
/// </summary>
public class TestClient : INetConnection, INetworkServer
{
	public readonly List<NetPackage> Packages = new List<NetPackage>();

	private bool bDisconnected;

	public void AddToSendQueue(NetPackage _package)
	{
		Packages.Add(_package);
	}

	public void FlushSendQueue()
	{
	}

	public List<NetPackage> GetPackages()
	{
		return new List<NetPackage>();
	}

	public void AppendToReaderStream(byte[] _data, int _size)
	{
	}

	public void Disconnect()
	{
		bDisconnected = true;
	}

	public bool IsDisconnected()
	{
		return bDisconnected;
	}

	public void InitCallbacks(bool _dedicated)
	{
	}

	public NetworkConnectionError StartServer(string _password)
	{
		return NetworkConnectionError.NoError;
	}

	public void StopServer()
	{
	}

	public void DropClient(ClientInfo _clientInfo)
	{
		Disconnect();
	}

	public NetworkError SendData(ClientInfo _clientInfo, int _channel, byte[] _data)
	{
		return NetworkError.Ok;
	}

	public string GetIP(ClientInfo _cInfo)
	{
		return string.Empty;
	}

	public int GetPing(ClientInfo _cInfo)
	{
		return 0;
	}
}
