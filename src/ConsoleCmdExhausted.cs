/*
 * Sets the local player's stamina on the client to a fraction of its maximum.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdExhausted : ConsoleCmdAbstract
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
            "exhausted"
        };
    }

    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
        if (localPlayer != null)
        {
            // With no argument the fraction stays 0 and stamina is emptied. For example,
            // "exhausted 0.25" with a maximum of 100 sets stamina to 25.
            float staminaFraction = 0f;
            if (_params.Count > 0)
            {
                staminaFraction = Utils.ParseFloat(_params[0]);
            }
            localPlayer.Stats.Stamina.Value = staminaFraction * localPlayer.Stats.Stamina.Max;
        }
    }

    public override string GetDescription()
    {
        return "Reduces the player's stamina to the specified value";
    }
}
