/*
 * Sets a game preference from a key name and a value string. The key is parsed into EnumGamePrefs,
 * and GamePrefs.Parse then parses the value for that key. The value is stored and echoed back only
 * when both parses succeed, and each failure prints its own message.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdSetGamePref : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"setgamepref",
			"sgp"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (_params.Count != 2)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments");
			return;
		}
		EnumGamePrefs enumGamePrefs;
		try
		{
			// Enum.Parse without the ignore-case flag is case-sensitive, and it also accepts a
			// numeric string.
			enumGamePrefs = (EnumGamePrefs)Enum.Parse(typeof(EnumGamePrefs), _params[0]);
		}
		catch (Exception)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Unknown prefs key " + _params[0]);
			return;
		}
		object gamePref;
		try
		{
			gamePref = GamePrefs.Parse(enumGamePrefs, _params[1]);
		}
		catch (Exception)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Unable to parse value " + _params[1]);
			return;
		}
		GamePrefs.SetObject(enumGamePrefs, gamePref);
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("Set {0} = {1}", enumGamePrefs, gamePref));
	}

	public override string GetDescription()
	{
		return "Sets a pref. Usage: SetPref <prefName> <prefValue>";
	}
}
