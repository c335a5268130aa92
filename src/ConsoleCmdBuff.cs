/*
 * Applies a named multi buff to the local player from the client-side console. It runs only in a
 * local game, checks that the buff class exists, builds an action for it and executes that action
 * against the local player's entity id. Buffplayer sends this command's text to a client as "buffc
 * <name>".
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdBuff : ConsoleCmdAbstract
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
            "buffc"
        };
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        // Any sender that is not a local game is turned away before the arguments are checked.
        if (!_senderInfo.IsLocalGame)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("currently only supported in single player");
            return;
        }
        if (_params.Count == 1)
        {
            // A failed class lookup gives the does-not-exist message, and a null from NewAction
            // gets a separate could-not-execute message. If there is no local player, nothing is
            // printed.
            if (MultiBuffClass.FindClass(_params[0]) == null)
            {
                SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Buff " + _params[0] + " does not exist.");
                return;
            }
            MultiBuffClassAction multiBuffClassAction = MultiBuffClassAction.NewAction(_params[0]);
            if (multiBuffClassAction != null)
            {
                EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
                if (localPlayer != null)
                {
                    bool executed = multiBuffClassAction.Execute(localPlayer.entityId, localPlayer, false, EnumBodyPartHit.None, null);
                }
            }
            else
            {
                SingletonMonoBehaviour<SdtdConsole>.Instance.Output(string.Format("Could not execute MBCA '{0}'", _params[0]));
            }
        }
        else
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Wrong number of arguments, expected 1, found " + _params.Count);
        }
    }

    public override string GetDescription()
    {
        return "Apply the buff specified\n";
    }
}
