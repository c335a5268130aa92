/*
 * Runs the inherited memory summary under the name "memclient" on the client, with a default
 * permission level of 1000.
 */
using System;

public class ConsoleCmdMemCl : ConsoleCmdMem
{
	public override bool IsExecuteOnClient
	{
		get
		{
			return true;
		}
	}

	public override int DefaultPermissionLevel
	{
		get
		{
			return 1000;
		}
	}

	public override string[] GetCommands()
	{
		return new string[]
		{
			"memclient"
		};
	}

	public override string GetDescription()
	{
		return "Memory information (Client only)";
	}
}
