/*
 * Console command kick disconnects one player, found by partial name or id, with an optional
 * message taken from the second argument.
 */
using System.Collections.Generic;

public class ConsoleCmdKick : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[1]
		{
			Utils.Intern("kick")
		};
	}

	public override string GetDescription()
	{
		return "Kick a player. First parameter is either the entity or player id.";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (_params.Count < 1)
		{
			SdtdConsole.Instance.Output("Invalid number of arguments: " + _params.Count + ", expected at least 1.");
			return;
		}
		string playerId;
		ClientInfo cInfo;
		// The lookup has to match exactly one client; for any other result the command stops here
		// without kicking anyone.
		if (ConsoleHelper.ParseParamPartialNameOrId(_params[0], out playerId, out cInfo) != 1)
		{
			return;
		}
		string message = string.Empty;
		if (_params.Count > 1)
		{
			message = _params[1];
		}
		SdtdConsole.Instance.Output($"Kicking '{cInfo.playerName}' with message '{message}'.");
		GameUtils.KickPlayerForClientInfo(cInfo, message, GameManager.Instance);
	}
}
