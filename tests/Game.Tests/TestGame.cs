using System;
using System.IO;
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

	public static void Frames(int _count, float _deltaTime = 0.05f)
	{
		for (int i = 0; i < _count; i++)
		{
			EngineLoop.RunFrame(_deltaTime);
		}
	}
}
