/*
 * Console command gq creates a quest by name and adds it straight to the local player's quest
 * journal, or reports the name as unknown. It runs on the client and is refused on a dedicated
 * server.
 */
using System.Collections.Generic;

public class ConsoleCmdGiveQuest : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[1]
		{
			Utils.Intern("gq")
		};
	}

	public override bool IsExecuteOnClient
	{
		get
		{
			return true;
		}
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (GameManager.IsDedicatedServer)
		{
			SdtdConsole.Instance.Output("Not supported on a server!");
			return;
		}
		if (_params.Count < 1)
		{
			SdtdConsole.Instance.Output("Invalid parameter count: expecting 1, got " + _params.Count);
			return;
		}
		// A null result means no quest class matched the given name, which is reported instead of
		// being added.
		Quest quest = QuestClass.CreateQuest(_params[0]);
		if (quest == null)
		{
			SdtdConsole.Instance.Output($"Unknown quest type: '{_params[0]}'!");
		}
		else
		{
			XUiM_Player.GetPlayer().QuestJournal.AddQuest(quest);
		}
	}

	public override string GetDescription()
	{
		return "Gives the player a quest. Does not hand it out, just adds it to the current quest journal.";
	}
}
