/*
 * Prints a memory and world summary to the console, and can also clean up or dump the game's
 * memory pools. Execute unloads unused Unity assets, then calls GetStats, which runs FillStats
 * with a forced collection. FillStats writes eleven formatted values into the shared static Stats
 * array, and GetStats joins them into one line; chunk observer ids are printed after it. FillStats
 * must run before Stats is read, because the array holds only the most recent fill.
 */
using System;
using UnityEngine;

public class ConsoleCmdMem : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"mem"
		};
	}

	public override void Execute(System.Collections.Generic.List<string> _params, CommandSenderInfo _senderInfo)
	{
		// Assets are unloaded first and GetStats(true, ...) then forces a collection, so the heap
		// figure shows what is still held after cleanup.
		Resources.UnloadUnusedAssets();
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output(ConsoleCmdMem.GetStats(true, GameManager.Instance));
		if (GameManager.Instance.World.m_ChunkManager.m_ObservedEntities.Count > 0)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Chunk Observers:");
			foreach (ChunkManager.ChunkObserver chunkObserver in GameManager.Instance.World.m_ChunkManager.m_ObservedEntities)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("  Id: " + chunkObserver.id);
			}
		}
		// Both options are separate checks on an exact, case-sensitive first parameter, and the
		// summary above is printed in either case.
		if (_params.Count > 0 && _params[0] == "cleanup")
		{
			MemoryPools.Cleanup();
		}
		if (_params.Count > 0 && _params[0] == "poolinfo")
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output(MemoryPools.GetDebugInfo());
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output(MemoryPools.GetDebugInfoEx());
		}
	}

	public static string GetStats(bool _bDoGc, GameManager _gm)
	{
		ConsoleCmdMem.FillStats(_bDoGc, _gm);
		return string.Concat(new object[]
		{
			"time: ",
			ConsoleCmdMem.Stats[0],
			" min, fps: ",
			ConsoleCmdMem.Stats[1],
			", CS heap: ",
			ConsoleCmdMem.Stats[2],
			"mb of (",
			ConsoleCmdMem.Stats[3],
			"mb), loaded chunks: ",
			ConsoleCmdMem.Stats[4],
			", gamoobj chunks: ",
			ConsoleCmdMem.Stats[5],
			", players: ",
			ConsoleCmdMem.Stats[6],
			", enemies: ",
			ConsoleCmdMem.Stats[7],
			", entities: ",
			ConsoleCmdMem.Stats[8],
			" (",
			ConsoleCmdMem.Stats[9],
			" items), entities alive: ",
			ConsoleCmdMem.Stats[10],
			", observers: ",
			GameManager.Instance.World.m_ChunkManager.m_ObservedEntities.Count
		});
	}

	public static void FillStats(bool _bDoGc, GameManager _gm)
	{
		// Passing true makes GC.GetTotalMemory wait for a collection before it measures.
		long totalMemory = GC.GetTotalMemory(_bDoGc);
		// Minutes since level load, left-aligned in ten characters with two decimals: 90 seconds
		// gives 1.5, printed as "1.50" followed by padding spaces.
		ConsoleCmdMem.Stats[0] = string.Format("{0,-10:f2}", Time.timeSinceLevelLoad / 60f);
		ConsoleCmdMem.Stats[1] = string.Format("{0,-10:f2}", _gm.fps.Counter);
		// Converts bytes to whole megabytes: 52428800 / 1048576 = 50, shown as "50".
		ConsoleCmdMem.Stats[2] = ((float)totalMemory / 1048576f).ToString("0");
		ConsoleCmdMem.Stats[3] = ((float)GameManager.MaxMemoryConsumption / 1048576f).ToString("0");
		ConsoleCmdMem.Stats[4] = Chunk.InstanceCount.ToString();
		ConsoleCmdMem.Stats[5] = _gm.World.m_ChunkManager.GetDisplayedChunkGameObjectsCount().ToString();
		ConsoleCmdMem.Stats[6] = _gm.World.Players.list.Count.ToString();
		ConsoleCmdMem.Stats[7] = GameStats.GetInt(EnumGameStats.EnemyCount).ToString();
		ConsoleCmdMem.Stats[8] = _gm.World.Entities.Count.ToString();
		ConsoleCmdMem.Stats[9] = Entity.InstanceCount.ToString();
		ConsoleCmdMem.Stats[10] = EntityItem.ItemInstanceCount.ToString();
	}

	public override string GetDescription()
	{
		return "Memory information";
	}

	/// <summary>
	/// Filled by FillStats and read by GetStats; each entry is already a formatted string, in the
	/// order it appears in the summary line.
	/// </summary>
	public static string[] Stats = new string[11];
}
