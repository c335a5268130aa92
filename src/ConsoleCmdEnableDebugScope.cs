/*
 * Switches a named debug scope of Logger.Main on or off from the client console, taking one or two
 * arguments.
 */
using System.Collections.Generic;

public class ConsoleCmdEnableDebugScope : ConsoleCmdAbstract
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
            "debugscope",
            "ds"
        };
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        if (_params.Count == 1)
        {
            // A single argument always enables the scope.
            Logger.Main.EnableScope(_params[0], true);
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("DebugScope Added: " + _params[0]);
            return;
        }
        if (_params.Count == 2)
        {
            // Only the exact lowercase text "on" enables the scope, because this Equals call is
            // case-sensitive. For example, "ds net off" and "ds net ON" both disable scope net.
            bool enable = _params[1].Equals("on");
            Logger.Main.EnableScope(_params[0], enable);
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Empty + ((!enable) ? "DebugScope Removed" : "DebugScope Added") + ": " + _params[0]);
            return;
        }
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments, expected 1 or 2 arguments");
    }

    public override string GetDescription()
    {
        return "Enable debugging output of a debug scope.";
    }
}
