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
		MicroStopwatch microStopwatch = new MicroStopwatch();
		int num = Object.FindObjectsOfType<Object>().Length;
		SdtdConsole.Instance.Output($"Total of {num} objects in game, search took {microStopwatch.ElapsedMilliseconds}ms.");
	}
}
