/*
 * Removes a quest by name from the local player's quest journal, on the client only. A dedicated
 * server, a missing argument and an unknown quest name each print a message and stop before the
 * journal is touched.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdRemoveQuest : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"rq"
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
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("This command does not work on the dedicated server. It is executed on the clients instead. In order for this to work you need to specify the clientcommandsallowed flag (see serverconfig.xml file)");
			return;
		}
		if (_params.Count < 1)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Removes the selected quest from the quest journal.");
			return;
		}
		// Case is ignored only for this validation; ForceRemoveQuest receives the argument exactly
		// as typed.
		if (QuestClass.GetQuestIgnoreCase(_params[0]) == null)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("Error: quest '{0}' is unknown.", _params[0]));
			return;
		}
		XUiM_Player.GetPlayer(-1).QuestJournal.ForceRemoveQuest(_params[0]);
	}

	public override string GetDescription()
	{
		return "Removes the selected quest from the quest journal";
	}
}
