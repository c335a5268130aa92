/*
 * Toggles the normals debug view on the client: any other view switches to normals, and normals
 * switches back to the normal color view.
 */
using System.Collections.Generic;

public class ConsoleCmdShowNormals : ConsoleCmdAbstract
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
			"shnc",
			"shownormals"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		Polarizer.SetDebugView((Polarizer.GetDebugView() != Polarizer.ViewEnums.Normals) ? Polarizer.ViewEnums.Normals : Polarizer.ViewEnums.Color);
		// Reads the view back after setting it, so the message reports the state now in effect.
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Toggle Normals " + ((Polarizer.GetDebugView() == Polarizer.ViewEnums.Normals) ? "On" : "Off"));
	}

	public override string GetDescription()
	{
		return "Toggles deferred rendering mode to show Normals";
	}
}
