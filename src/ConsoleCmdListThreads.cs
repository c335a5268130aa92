/*
 * Console commands lt and listthreads print the key of each entry in ThreadManager.ActiveThreads,
 * numbered from 1, under an Active threads header.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdListThreads : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[2]
		{
			Utils.Intern("lt"),
			Utils.Intern("listthreads")
		};
	}

	public override int DefaultPermissionLevel => 1000;

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		SdtdConsole.Instance.Output("Active threads:");
		int threadNumber = 0;
		foreach (string key in ThreadManager.ActiveThreads.Keys)
		{
			SdtdConsole.Instance.Output(string.Concat("", ++threadNumber, ". ", key));
		}
	}

	public override string GetDescription()
	{
		return "Lists all active threads.";
	}
}
