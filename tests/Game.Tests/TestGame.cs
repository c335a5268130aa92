using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: the game folder is the repository's, what the game writes goes to a fresh
/// folder of this run, the game's data is loaded once, and frames run as the Player runs them.
/// </summary>
public static class TestGame
{
	private static bool bDataLoaded;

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

	// The client as the Player starts it (its MainMenu scene loads the data and the XUi windows),
	// hosting a game as the new game window starts one; returns the player it is played by.
	public static EntityPlayerLocal Client()
	{
		if (client == null || GameManager.Instance != client)
		{
			// A game that another start of this run left running is left first, and data loaded
			// the server's way are dropped, so that the client's start loads its own.
			if (GameManager.Instance != null && GameManager.Instance.World != null)
			{
				GameManager.Instance.Disconnect();
			}
			if (bDataLoaded)
			{
				WorldStaticData.Cleanup();
			}
			GameManager.IsDedicatedServer = false;
			EngineLoop.LoadLevelHandler = Scenes.Build;
			Application.LoadLevel(Scenes.MainMenu);
			for (int i = 0; i < 100 && !GameManager.Instance.bStaticDataLoaded; i++)
			{
				Frames(1);
			}
			GamePrefs.Set(EnumGamePrefs.ServerPort, freePort());
			Assert.Equal(NetworkConnectionError.NoError, Steam.Network.StartServers(string.Empty));
			Frames(1);
			client = GameManager.Instance;
			bDataLoaded = true;
		}
		return client.World.GetLocalPlayer();
	}

	private static int freePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	public static void Frames(int _count, float _deltaTime = 0.05f)
	{
		for (int i = 0; i < _count; i++)
		{
			EngineLoop.RunFrame(_deltaTime);
		}
	}
}
