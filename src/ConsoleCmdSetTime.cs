/*
 * Sets the world clock from "day", "night", a raw tick count, or a day/hour/minute triple. Each
 * form is turned into a ulong world time, which is stored on the world and followed by a blood
 * moon time seek. Any parse or range error prints a message and returns before the world is
 * changed.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdSetTime : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"t",
			"settime"
		};
	}

	public override string GetDescription()
	{
		return "Set the ingame time. (Only used in Multiplayer mode.)";
	}

	public override string GetHelp()
	{
		return "Sets the server ingame time from 1600 ticks/1 day to 40000 ticks/1 day.\nAn ingame hour is 1000 ticks, a in-game minute ~17 ticks, and in-game second 0.28 ticks.\nUsage:\n   1. t night\n   2. t day\n   3. t <ticks>";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		ulong worldTime = 0UL;
		if (_params.Count == 1)
		{
			if (_params[0].ToLower().Equals("day"))
			{
				// "day" maps to day 1 at 12:00 and "night" to day 2 at 00:00, both converted
				// through DayTimeToWorldTime.
				worldTime = GameUtils.DayTimeToWorldTime(1, 12, 0);
			}
			else if (_params[0].ToLower().Equals("night"))
			{
				worldTime = GameUtils.DayTimeToWorldTime(2, 0, 0);
			}
			else if (!ulong.TryParse(_params[0], out worldTime))
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Given ticks value of " + _params[0] + " uses invalid formatting! No commas or decimals are allowed.");
				return;
			}
		}
		else if (_params.Count == 3)
		{
			int day;
			if (!int.TryParse(_params[0], out day))
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("The day " + _params[0] + " has to be an integer.");
				return;
			}
			int hour;
			if (!int.TryParse(_params[1], out hour))
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("The hour " + _params[1] + " has to be an integer.");
				return;
			}
			int minute;
			if (!int.TryParse(_params[2], out minute))
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("The minute " + _params[2] + " has to be an integer.");
				return;
			}
			// For "t 3 22 30", day 3, hour 22 and minute 30 pass these checks and are converted by
			// DayTimeToWorldTime.
			if (day < 1)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("The day must be at least 1.");
				return;
			}
			if (hour > 23)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("The hour must be 23 or less.");
				return;
			}
			if (minute > 59)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("The minute must be 59 or less.");
				return;
			}
			worldTime = GameUtils.DayTimeToWorldTime(day, hour, minute);
		}
		else
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments, expected 1 or 3, found " + _params.Count + ".");
			return;
		}
		GameManager.Instance.World.worldTime = worldTime;
		// Runs after the assignment, so the blood moon component seeks against the new time.
		GameManager.Instance.World.aiDirector.BloodMoonComponent.TimeSeek();
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Set time to " + worldTime);
	}
}
