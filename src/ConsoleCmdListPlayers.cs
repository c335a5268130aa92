/*
 * Console commands lp and listplayers print one detailed line per player in the world, followed by
 * the player total. Each line merges the entity's stats with the connection's ip and player id.
 */
using System.Collections.Generic;

public class ConsoleCmdListPlayers : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[2]
		{
			Utils.Intern("lp"),
			Utils.Intern("listplayers")
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		int playerNumber = 0;
		foreach (KeyValuePair<int, EntityPlayer> item in GameManager.Instance.World.Players.dict)
		{
			string ip = "???";
			string playerId = "???";
			// Players with no client info keep ??? for ip and id instead of failing.
			ClientInfo clientInfoForEntityId = ConnectionManager.Instance.GetClientInfoForEntityId(item.Key);
			if (clientInfoForEntityId != null)
			{
				ip = clientInfoForEntityId.ip;
				playerId = clientInfoForEntityId.playerId;
			}
			// The client's player id is printed under the steamid label, and the numbering counts
			// from 1 in dictionary order.
			SdtdConsole.Instance.Output("" + ++playerNumber + ". id=" + item.Value.entityId + ", " + item.Value.EntityName + ", pos=" + item.Value.GetPosition() + ", rot=" + item.Value.rotation + ", remote=" + item.Value.isEntityRemote + ", health=" + item.Value.Health + ", deaths=" + item.Value.Died + ", zombies=" + item.Value.KilledZombies + ", players=" + item.Value.KilledPlayers + ", dralemex=" + item.Value.Dralemex + ", level=" + item.Value.GetLevel() + ", steamid=" + playerId + ", ip=" + ip + ", ping=" + item.Value.pingToServer);
		}
		SdtdConsole.Instance.Output($"Total of {GameManager.Instance.World.Players.list.Count} players in the game.");
	}

	public override string GetDescription()
	{
		return "Lists all players currently in the server.";
	}
}
