/*
 * Reports to the log what memory the game holds: the managed heap, the process, and the live
 * objects of the scene counted by type.
 */
using System;
using System.Collections.Generic;

public class MemoryTracker
{
	public static readonly MemoryTracker Instance = new MemoryTracker();

	public void Dump()
	{
		Log.Out("Memory: managed {0} MB, process {1} MB", GC.GetTotalMemory(false) / 1048576L, Environment.WorkingSet / 1048576L);
		SortedDictionary<string, int> counts = new SortedDictionary<string, int>();
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Object)))
		{
			string name = obj.GetType().Name;
			int count;
			counts.TryGetValue(name, out count);
			counts[name] = count + 1;
		}
		foreach (KeyValuePair<string, int> pair in counts)
		{
			Log.Out("  {0}: {1}", pair.Key, pair.Value);
		}
	}
}
