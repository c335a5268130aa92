/*
 * Prints the world's current day and time of day, derived from World.worldTime by the GameUtils
 * conversion helpers.
 */
using System.Collections.Generic;

public class ConsoleCmdGetTime : ConsoleCmdAbstract
{
    public override string[] GetCommands()
    {
        return new string[]
        {
            "gt",
            "getTime"
        };
    }

    public override string GetDescription()
    {
        return "print the current time";
    }

    public override int DefaultPermissionLevel
    {
        get
        {
            return 1000;
        }
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        ulong worldTime = GameManager.Instance.World.worldTime;
        int day = GameUtils.WorldTimeToDays(worldTime);
        int hour = GameUtils.WorldTimeToHours(worldTime);
        int minute = GameUtils.WorldTimeToMinutes(worldTime);
        // Minutes are zero-padded and hours are not, so day 3, hour 7, minute 5 prints "Day 3
        // 7:05".
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("Day {0} {1}:{2:00}", day, hour, minute));
    }
}
