/*
 * Gives the local player experience from the console on a client. A dedicated server is refused
 * with a message, and a missing argument prints a short usage text. The amount must parse as a
 * non-negative integer before AddExp is called.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdSelfExp : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"se"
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
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("This command does not work on the dedicated server. It is executed on the client instead. In order for this to work you need to specify the clientcommandsallowed flag (see serverconfig.xml file)");
			return;
		}
		if (_params.Count < 1)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Adds exp.");
			return;
		}
		EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
		int expAmount;
		// "se 500" adds 500; "se -5" is rejected, and "se abc" reports a parse failure.
		if (int.TryParse(_params[0], out expAmount))
		{
			if (expAmount < 0)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("The amount must be 0 or greater.");
				return;
			}
			localPlayer.AddExp(expAmount);
		}
		else
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Failed parsing parameter 'amount'.");
		}
	}

	public override string GetDescription()
	{
		return "Triggers giving yourself experience";
	}
}
