/*
 * Toggles the albedo debug view on the client: any other view switches to albedo, and albedo
 * switches back to the normal color view.
 */
using System.Collections.Generic;

public class ConsoleCmdShowAlbedo : ConsoleCmdAbstract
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
			"shadc",
			"showalbedo"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		Polarizer.SetDebugView((Polarizer.GetDebugView() != Polarizer.ViewEnums.Albedo) ? Polarizer.ViewEnums.Albedo : Polarizer.ViewEnums.Color);
		// Reads the view back after setting it, so the message reports the state now in effect.
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Toggle Albedo " + ((Polarizer.GetDebugView() == Polarizer.ViewEnums.Albedo) ? "On" : "Off"));
	}

	public override string GetDescription()
	{
		return "Toggles deferred rendering mode to show albedo";
	}
}
