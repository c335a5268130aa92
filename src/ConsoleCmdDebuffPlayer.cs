/*
 * Works like buffplayer, but for removal. It resolves a player name or id to a ClientInfo and
 * sends that client the console line "debuff <buffname>", so the buff name is checked only by the
 * debuff command there. Exceptions inside Execute are caught and logged with Log.Out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdDebuffPlayer : ConsoleCmdAbstract
{
    public override string GetDescription()
    {
        return "Debuffplayer will remove the specified buff from the selected player";
    }

    public override string GetHelp()
    {
        return "Usage:\n  buffplayer <player name or id> <buffname>";
    }

    public override string[] GetCommands()
    {
        return new string[]
        {
            "debuffplayer"
        };
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        try
        {
            if (_params.Count != 2)
            {
                SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments, expected 2, found " + _params.Count);
            }
            else
            {
                string key = _params[1];
                // With no matching client, a local-game sender gets a not-found message and other
                // senders get the supported-modes message.
                ClientInfo clientInfo = ConsoleHelper.ParseParamIdOrName(_params[0], true, false);
                if (clientInfo != null)
                {
                    clientInfo.SendPackage(new NetPackageConsoleCmdClient("debuff " + key, true));
                }
                else if (_senderInfo.IsLocalGame)
                {
                    SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Buff entity not found");
                }
                else
                {
                    SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Only client single player or server console supported");
                }
            }
        }
        catch (Exception ex)
        {
            Log.Out("Error in ConsoleCmdDebuffPlayer.Exeucte: " + ex);
        }
    }
}
