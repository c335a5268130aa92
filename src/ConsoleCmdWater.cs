/*
 * Console command that reads or sets BlockLiquidv2's static cap on water block updates per second.
 * With no arguments, or with 'get' plus a second argument, it prints the cap and the updates
 * remaining in the current second. A lone argument prints a usage line, and 'set' followed by a
 * number stores that number as the new cap.
 */
using System.Collections.Generic;

public class ConsoleCmdWater : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"wup"
		};
	}

	public override string GetDescription()
	{
		return "Sets or returns max update of water blocks per second";
	}

	public override string GetHelp()
	{
		return "Sets or returns max updates of water blocks per second. Without parameter it returns the current max updates per second";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (_params.Count == 0)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("max updates per second " + BlockLiquidv2.blockUpdatesPerSecond + "; remaining updates in this second " + BlockLiquidv2.blockUpdates + ";");
			return;
		}
		string command = _params[0].ToLower();
		// Any single argument, including 'get' or 'set' on its own, ends with the usage text.
		if (_params.Count == 1)
		{
			if (command.Equals("help".ToLower()))
			{
			}
			if (command.Equals("set".ToLower()))
			{
			}
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("game_water_updates_per_second param0 param1 uses two params of arg0 is set then uses arg1 as max updates");
			return;
		}
		float updatesPerSecond = 1f;
		if (_params.Count > 1)
		{
			// The value is parsed as a float and truncated to int when set, so 'wup set 12.9'
			// stores 12.
			updatesPerSecond = Utils.ParseFloat(_params[1]);
		}
		if (_params[0].ToLower().Equals("get"))
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("max updates per second " + BlockLiquidv2.blockUpdatesPerSecond + "; remaining updates in this second " + BlockLiquidv2.blockUpdates + ";");
			return;
		}
		if (_params[0].ToLower().Equals("set"))
		{
			BlockLiquidv2.blockUpdatesPerSecond = (int)updatesPerSecond;
		}
	}
}
