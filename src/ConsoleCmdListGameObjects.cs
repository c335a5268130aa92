/*
 * Console commands ggo and listgo count the Unity objects of any kind that FindObjectsOfType
 * returns, not only GameObjects, and report how long the search took.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdListGameObjects : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[2]
		{
			Utils.Intern("ggo"),
			Utils.Intern("listgo")
		};
	}

	public override bool IsExecuteOnClient => true;

	public override string GetDescription()
	{
		return "Lists all game objects and their count.";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		// The stopwatch is created before the search so the reported time covers it.
		MicroStopwatch microStopwatch = new MicroStopwatch();
		int objectCount = Object.FindObjectsOfType<Object>().Length;
		SdtdConsole.Instance.Output($"Total of {objectCount} objects in game, search took {microStopwatch.ElapsedMilliseconds}ms.");
	}
}
