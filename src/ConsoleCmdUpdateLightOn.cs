/*
 * Console command that forces lightmap recalculation through UpdateLight: 'all' calls
 * ForceUpdateAll and 'p' calls ForceUpdatePlayers. Keywords are matched case-insensitively, and a
 * missing or other argument does nothing.
 */
using System.Collections.Generic;

public class ConsoleCmdUpdateLightOn : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"ulo"
		};
	}

	public override string GetDescription()
	{
		return "Forces an immediate chunk lightmap calculation on nearby or specific chunks";
	}

	public override string GetHelp()
	{
		return "Forces an immediate chunk lightmap calculation on nearby or specific chunks";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		float num = 1f;
		if (_params.Count > 1)
		{
			num = Utils.ParseFloat(_params[1]);
		}
		if (_params.Count == 0)
		{
			return;
		}
		// Only the first argument selects the action; 'all' is checked first and returns, so the
		// two updates never run together.
		if (_params[0].ToLower().Equals("all"))
		{
			UpdateLight.ForceUpdateAll();
			return;
		}
		if (_params[0].ToLower().Equals("p"))
		{
			UpdateLight.ForceUpdatePlayers();
		}
	}
}
