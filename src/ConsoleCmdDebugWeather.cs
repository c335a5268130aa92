/*
 * Writes the local player's weather state to the log through Stats.DebugLogWeatherState. It
 * executes on the client, defaults to permission level 1000 and accepts no arguments.
 */
using System.Collections.Generic;

public class ConsoleCmdDebugWeather : ConsoleCmdAbstract
{
    public override string[] GetCommands()
    {
        return new string[]
        {
            "debugweather"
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
        return "Debug weather system";
    }

    public override bool IsExecuteOnClient
    {
        get
        {
            return true;
        }
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        if (_params.Count > 0)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments; expected 0 arguments");
            return;
        }
        // Without a local player the command does nothing and prints nothing.
        EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
        if (localPlayer != null)
        {
            localPlayer.Stats.DebugLogWeatherState();
        }
    }
}
