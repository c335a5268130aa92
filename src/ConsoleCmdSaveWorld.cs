/*
 * Saves the local player data and then the world, and does nothing when this instance is not the
 * network server.
 */
using System.Collections.Generic;

public class ConsoleCmdSaveWorld : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"se",
			"saveWorld"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (!Steam.Network.IsServer)
		{
			// Returns without any output, so a client gets no message.
			return;
		}
		GameManager.Instance.SaveLocalPlayerData();
		GameManager.Instance.SaveWorld();
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("World saved");
	}

	public override string GetDescription()
	{
		return "Triggers a complete game save.";
	}
}
