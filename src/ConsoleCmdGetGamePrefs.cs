/// <summary>
/// Prints the current value, from GamePrefs.GetObject, of every EnumGamePrefs entry whose name
/// passes ConsoleHelper.NameFilterMatches against the single argument. Entries whose names contain
/// any substring in disallowedPrefSubstrings are skipped. If nothing is printed, a no-match message
/// is given. Any argument count other than one prints the help text.
/// </summary>
public class ConsoleCmdGetGamePrefs : ConsoleCmdAbstract
{
    private string[] disallowedPrefSubstrings = new string[]
    {
        "disallowed_substring_1",
        "disallowed_substring_2",
        "disallowed_substring_3",
        "disallowed_substring_4",
        "disallowed_substring_5",
        "disallowed_substring_6",
        "disallowed_substring_7"
    };

    /// <summary>
    /// The enum name is lowered before Contains, which is case-sensitive, so only lowercase entries
    /// in the list can ever match. A single hit hides the pref.
    /// </summary>
    private bool IsTypeAllowed(EnumGamePrefs ggpt)
    {
        string prefName = ggpt.ToString().ToLower();
        string[] disallowedSubstrings = this.disallowedPrefSubstrings;
        for (int i = 0; i < disallowedSubstrings.Length; i++)
        {
            string value = disallowedSubstrings[i];
            if (prefName.Contains(value))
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
            "sgp",
            "showgameprefs"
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
        return "Show value of specified gameprefs to the user";
    }

    public override string GetHelp()
    {
        return "Usage:\n   sgp GamePrefName\n   sgp GamePref* (show all prefs starting with GamePref)\n   sgp all (show all available prefs)\n";
    }

    public override void Execute(System.Collections.Generic.List<string> _params, CommandSenderInfo _senderInfo)
    {
        if (_params.Count != 1)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output(GetHelp());
            return;
        }
        int count = 0;
        foreach (EnumGamePrefs pref in System.Enum.GetValues(typeof(EnumGamePrefs)))
        {
            if (IsTypeAllowed(pref) && ConsoleHelper.NameFilterMatches(pref.ToString(), _params[0]))
            {
                SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("GamePref.{0} = {1}", pref, GamePrefs.GetObject(pref)));
                count++;
            }
        }
        // count tracks printed lines only, so a filter that matches nothing but hidden prefs also
        // reports no match.
        if (count == 0)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("No game pref matches '" + _params[0] + "'.");
        }
    }
}
