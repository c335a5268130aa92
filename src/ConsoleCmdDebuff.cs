/*
 * Removes a named buff from the local player's stats on the client console. It runs only in a
 * local game and takes exactly one argument. Debuffplayer sends this command's text to a client as
 * "debuff <name>".
 */
using System.Collections.Generic;

public class ConsoleCmdDebuff : ConsoleCmdAbstract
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
            "debuff"
        };
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        if (!_senderInfo.IsLocalGame)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("currently only supported in single player");
            return;
        }
        if (_params.Count == 1)
        {
            EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
            if (localPlayer != null)
            {
                // FindBuff is checked first so that an unknown name is reported instead of being
                // passed to Debuff. If there is no local player, nothing happens and nothing is
                // printed.
                if (!localPlayer.Stats.FindBuff(_params[0]))
                {
                    SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Buff " + _params[0] + " does not exist.");
                    return;
                }
                localPlayer.Stats.Debuff(_params[0]);
            }
        }
        else
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments, expected 1, found " + _params.Count);
        }
    }

    public override string GetDescription()
    {
        return "Remove the buff specified\n";
    }
}
