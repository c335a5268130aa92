/*
 * Lists the persistent player records on the client: first a line with the total count, then one
 * line per record with its player id and entity id.
 */
using System;

public class ConsoleCmdPPList : ConsoleCmdAbstract
{
	public override bool IsExecuteOnClient
	{
		get
		{
			return true;
		}
	}

	public override string[] GetCommands()
	{
		return new string[]
		{
			"pplist"
		};
	}

	public override void Execute(System.Collections.Generic.List<string> _params, CommandSenderInfo _senderInfo)
	{
		PersistentPlayerList persistentPlayers = GameManager.Instance.persistentPlayers;
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Concat(new object[]
		{
			persistentPlayers.Players.Count,
			" total, last saved at time "
		}));
		// Iterates the dictionary's values, so the output follows the dictionary's order rather
		// than any sort.
		foreach (PersistentPlayerData persistentPlayerData in persistentPlayers.Players.Values)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("  id: " + persistentPlayerData.PlayerId + " entityid: " + persistentPlayerData.EntityId);
		}
	}

	public override string GetDescription()
	{
		return "Display players.";
	}
}
