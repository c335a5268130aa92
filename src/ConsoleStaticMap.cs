/*
 * Console command, with a default permission level of 0, that flips GameManager's static nav map
 * flag each time it runs and prints the resulting on or off state.
 */
using System.Collections.Generic;

public class ConsoleStaticMap : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"static_map"
		};
	}

	public override string GetDescription()
	{
		return "Use static map for the navigation window";
	}

	public override string GetHelp()
	{
		return this.GetDescription();
	}

	public override int DefaultPermissionLevel
	{
		get
		{
			return 0;
		}
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		// No argument is read, so running the command twice restores the original mode.
		GameManager.bStaticNavMap = !GameManager.bStaticNavMap;
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Static nav map mode " + ((!GameManager.bStaticNavMap) ? "off" : "on"));
	}
}
