/*
 * Toggles the specular debug view on the client: any other view switches to specular, and specular
 * switches back to the normal color view.
 */
using System.Collections.Generic;

public class ConsoleCmdShowSpecular : ConsoleCmdAbstract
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
			"shspc",
			"showspecular"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		Polarizer.SetDebugView((Polarizer.GetDebugView() != Polarizer.ViewEnums.Specular) ? Polarizer.ViewEnums.Specular : Polarizer.ViewEnums.Color);
		// Reads the view back after setting it, so the message reports the state now in effect.
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Toggle Specular " + ((Polarizer.GetDebugView() == Polarizer.ViewEnums.Specular) ? "On" : "Off"));
	}

	public override string GetDescription()
	{
		return "Toggles deferred rendering mode to show Specular";
	}
}
