/*
 * Console command kickall walks the world's player list and kicks each player by entity id,
 * announcing each one, with an optional shared message taken from the first argument.
 */
using System.Collections.Generic;

public class ConsoleCmdKickAll : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[1]
		{
			Utils.Intern("kickall")
		};
	}

	public override string GetDescription()
	{
		return "Kick all Players.";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		string message = string.Empty;
		if (_params.Count > 0)
		{
			message = _params[0];
		}
		// With no players in the list the loop runs zero times and nothing is printed.
		for (int i = 0; i < GameManager.Instance.World.Players.list.Count; i++)
		{
			EntityPlayer entityPlayer = GameManager.Instance.World.Players.list[i];
			SdtdConsole.Instance.Output($"Kicking '{entityPlayer.EntityName}' with message '{message}'.");
			GameUtils.KickPlayerForEntityId(entityPlayer.entityId, message, GameManager.Instance);
		}
	}
}
