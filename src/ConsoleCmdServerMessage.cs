/*
 * Broadcasts the first console argument to clients as a chat-type game message through
 * GameMessageServer, with no sender entity.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdServerMessage : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"sm"
		};
	}

	public override string GetDescription()
	{
		return "sends a server message to all clients";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (_params.Count < 1)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments, expected 1, found " + _params.Count + ".");
			return;
		}
		// Only _params[0] is sent; any further parameters are ignored.
		string message = _params[0];
		GameManager.Instance.GameMessageServer(null, EnumGameMessages.Chat, message, "${2}", false, string.Empty, false);
	}
}
