/*
 * Switches the displayed temperature unit on the client by setting the OptionsTempCelsius
 * preference and then saving preferences; the default permission level is 1000. Exactly one
 * argument is accepted: "f" or "fahrenheit" clears the flag and "c" or "celsius" sets it, both
 * compared case-insensitively.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdSetTempUnit : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"tu",
			"tempunit"
		};
	}

	public override string GetDescription()
	{
		return "Changes the unit of temperature between °F and °C.";
	}

	public override int DefaultPermissionLevel
	{
		get
		{
			return 1000;
		}
	}

	public override string GetHelp()
	{
		return "Usage:\n   1. tu celsius\n   2. tu c\n\n   3. tu fahrenheit\n   4. tu f\n";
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
		if (_params.Count == 1)
		{
			if (_params[0].ToLower() == "fahrenheit" || _params[0].ToLower() == "f")
			{
				GamePrefs.SetObject(EnumGamePrefs.OptionsTempCelsius, false);
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Changed temperature unit to fahrenheit (°F).");
			}
			else if (_params[0].ToLower() == "celsius" || _params[0].ToLower() == "c")
			{
				GamePrefs.SetObject(EnumGamePrefs.OptionsTempCelsius, true);
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Changed temperature unit to celsius (°C).");
			}
			else
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Argument '" + _params[0] + "' is not a valid argument. Type 'help tempunit' for more information.");
				// Invalid input returns here, and a wrong argument count returns in the else
				// below, so preferences are saved only after a successful change.
				return;
			}
		}
		else
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("This command requires one argument but " + _params.Count + " were passed.");
			return;
		}
		GamePrefs.Instance.Save();
	}
}
