using System;
using System.Threading;
using UnityEngine;

/// <summary>
/// The tests' second program run: a client started behind the sign-in (the Steamworks stand-in
/// refuses it). Run as `dotnet Game.Tests.dll address port [password]`, it builds the client's
/// scene as the Player does, joins the server as the main menu does once signed in and runs
/// frames; it exits with 0 once its world holds the 3 x 3 chunks around its player, with 2 when
/// the server refuses or drops it, else with 1 after a minute.
/// </summary>
public static class NetClient
{
	public static int Main(string[] _args)
	{
		EngineLoop.LoadLevelHandler = Scenes.Build;
		Application.LoadLevel(Scenes.MainMenu);
		// What the sign-in gives the player, and a short view for the test.
		GamePrefs.Set(EnumGamePrefs.PlayerId, ConnectionTests.cPlayerId);
		GamePrefs.Set(EnumGamePrefs.OptionsViewDistance, 1);
		GameServerInfo gsi = new GameServerInfo();
		gsi.SetValue(GameInfoString.IP, _args[0]);
		gsi.SetValue(GameInfoInt.Port, int.Parse(_args[1]));
		if (_args.Length > 2)
		{
			gsi.SavePassword(_args[2]);
		}
		ConnectionManager.Instance.Connect(gsi);
		DateTime end = DateTime.Now.AddSeconds(60);
		while (DateTime.Now < end)
		{
			EngineLoop.RunFrame();
			Thread.Sleep(10);
			World world = GameManager.Instance.World;
			if (world != null && world.ChunkClusters.Count > 0 && world.ChunkCache.GetChunkArrayCopySync().Count >= 9)
			{
				Application.Quit();
				return 0;
			}
			if (!Steam.Network.IsClient)
			{
				Application.Quit();
				return 2;
			}
		}
		Application.Quit();
		return 1;
	}
}
