/*
 * Contract for a console command. A command lists the names it answers to, gives a description and
 * help text, and runs with its parameters and sender info. It also reports whether it executes on
 * the client and its default permission level.
 */
using System.Collections.Generic;

public interface IConsoleCommand
{
	bool IsExecuteOnClient
	{
		get;
	}

	int DefaultPermissionLevel
	{
		get;
	}

	string[] GetCommands();

	string GetDescription();

	string GetHelp();

	void Execute(List<string> _params, CommandSenderInfo _senderInfo);
}
