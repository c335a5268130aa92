/*
 * Prints a message and then asks Unity to quit the application through Application.Quit.
 */
using UnityEngine;

public class ConsoleCmdShutdown : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"Shutdown"
		};
	}

	public override void Execute(System.Collections.Generic.List<string> _params, CommandSenderInfo _senderInfo)
	{
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Shutting down...");
		// In the Unity editor, Application.Quit does not stop play mode.
		Application.Quit();
	}

	public override string GetDescription()
	{
		return "Immediatly shuts game down.";
	}
}
