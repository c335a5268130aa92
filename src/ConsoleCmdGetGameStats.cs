public class ConsoleCmdGetGameStats : ConsoleCmdAbstract
{
    private string[] disallowedPrefSubstrings = new string[]
    {
        "disallowed_substring_7"
    };

    private bool IsTypeAllowed(EnumGameStats ggst)
    {
        string text = ggst.ToString().ToLower();
        string[] array = this.disallowedPrefSubstrings;
        for (int i = 0; i < array.Length; i++)
        {
            string value = array[i];
            if (text.Contains(value))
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
}
