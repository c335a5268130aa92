/*
 * Sets a game stat from a key name and a value string. The key is parsed into EnumGameStats, and
 * GameStats.Parse then parses the value for that key. The value is stored with SetObject and
 * echoed back only when both parses succeed, and each failure prints its own message.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdSetGameStat : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"setgamestat",
			"sgs"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (_params.Count != 2)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments");
			return;
		}
		EnumGameStats enumGameStats;
		try
		{
			// Enum.Parse without the ignore-case flag is case-sensitive, and it also accepts a
			// numeric string.
			enumGameStats = (EnumGameStats)Enum.Parse(typeof(EnumGameStats), _params[0]);
		}
		catch (Exception)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Unknown stat key " + _params[0]);
			return;
		}
		object gameStat;
		try
		{
			gameStat = GameStats.Parse(enumGameStats, _params[1]);
		}
		catch (Exception)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Unable to parse value " + _params[1]);
			return;
		}
		GameStats.SetObject(enumGameStats, gameStat);
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("Set {0} = {1}", enumGameStats, gameStat));
	}

	public override string GetDescription()
	{
		return "Sets a stat. Usage: SetStat <statName> <statValue>";
	}
}
