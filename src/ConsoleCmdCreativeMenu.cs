/*
 * Flips the CreativeMenuEnabled game pref on the client, then reports whether the creative menu is
 * now enabled or disabled. No arguments are used.
 */
using System.Collections.Generic;

public class ConsoleCmdCreativeMenu : ConsoleCmdAbstract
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
            "cm",
            "creativemenu"
        };
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        GamePrefs.Set(EnumGamePrefs.CreativeMenuEnabled, !GamePrefs.GetBool(EnumGamePrefs.CreativeMenuEnabled));
        // The message reflects the value read back after the Set, not the value before the toggle.
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Creative menu " + ((!GamePrefs.GetBool(EnumGamePrefs.CreativeMenuEnabled)) ? "disabled." : "enabled."));
    }

    public override string GetDescription()
    {
        return "Changes access to the creative menu.";
    }
}
