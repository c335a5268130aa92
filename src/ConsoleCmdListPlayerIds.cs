/*
 * Console commands lpi and listplayersids print each player's entity id and name, numbered from 1,
 * followed by the player total.
 */
using System.Collections.Generic;

public class ConsoleCmdListPlayerIds : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[2]
		{
			Utils.Intern("lpi"),
			Utils.Intern("listplayersids")
		};
	}

	public override int DefaultPermissionLevel => 1000;

	public override string GetDescription()
	{
		return "List the entity id of the players.";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		World world = GameManager.Instance.World;
		int playerNumber = 0;
		foreach (EntityPlayer player in world.Players.dict.Values)
		{
			SdtdConsole.Instance.Output($"{++playerNumber}. id={player.entityId}, {player.EntityName}");
		}
		// The total is read from the players list, while the numbered lines come from the
		// dictionary's values.
		SdtdConsole.Instance.Output($"Total of {world.Players.list.Count} players in the game.");
	}
}
