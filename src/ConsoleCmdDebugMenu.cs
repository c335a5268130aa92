/*
 * Flips the DebugMenuEnabled game pref on the client, then reports whether the debug menu is now
 * enabled or disabled. No arguments are used.
 */
using System.Collections.Generic;

public class ConsoleCmdDebugMenu : ConsoleCmdAbstract
{
    public override bool IsExecuteOnClient
    {
        get
        {
            return true;
        }
    }

    public override string[] GetCommands()
    {
        return new string[]
        {
            "dm",
            "debugmenu"
        };
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        GamePrefs.Set(EnumGamePrefs.DebugMenuEnabled, !GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled));
        // The message reflects the value read back after the Set, not the value before the toggle.
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Debug menu " + ((!GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled)) ? "disabled." : "enabled."));
    }

    public override string GetDescription()
    {
        return "Changes access to the in-game debug menu.";
    }
}
