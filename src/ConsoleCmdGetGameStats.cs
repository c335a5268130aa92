/// <summary>
/// Works like showgameprefs but for EnumGameStats. Each stat whose name passes
/// ConsoleHelper.NameFilterMatches against the one argument, and contains none of the listed
/// substrings, is printed with its GameStats.GetObject value. A no-match message follows when
/// nothing was printed, and other argument counts print the help.
/// </summary>
public class ConsoleCmdGetGameStats : ConsoleCmdAbstract
{
    private string[] disallowedPrefSubstrings = new string[]
    {
        "disallowed_substring_7"
    };

    /// <summary>
    /// Checks the lowered stat name against the single-entry list. Contains is case-sensitive, so
    /// the entry must be lowercase to hide anything.
    /// </summary>
    private bool IsTypeAllowed(EnumGameStats ggst)
    {
        string statName = ggst.ToString().ToLower();
        string[] substrings = this.disallowedPrefSubstrings;
        for (int i = 0; i < substrings.Length; i++)
        {
            string value = substrings[i];
            if (statName.Contains(value))
            {
                return false;
            }
        }
        return true;
    }

    public override string[] GetCommands()
    {
        return new string[]
        {
            "sgs",
            "showgamestats"
        };
    }

    public override int DefaultPermissionLevel
    {
        get
        {
            return 1000;
        }
    }

    public override string GetDescription()
    {
        return "Show value of specified gamestats to the user";
    }

    public override string GetHelp()
    {
        return "Usage:\n   sgs GameStatName\n   sgs GameStat* (show all stats starting with GameStat)\n   sgs all (show all game stats)\n";
    }

    public override void Execute(System.Collections.Generic.List<string> _params, CommandSenderInfo _senderInfo)
    {
        if (_params.Count != 1)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output(GetHelp());
            return;
        }
        int count = 0;
        foreach (EnumGameStats stat in System.Enum.GetValues(typeof(EnumGameStats)))
        {
            if (IsTypeAllowed(stat) && ConsoleHelper.NameFilterMatches(stat.ToString(), _params[0]))
            {
                SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("GameStat.{0} = {1}", stat, GameStats.GetObject(stat)));
                count++;
            }
        }
        // Stats hidden by the list count as unmatched, so a filter that hits only hidden stats
        // also reports no match.
        if (count == 0)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("No game stat matches '" + _params[0] + "'.");
        }
    }
}
