/*
 * Console command, also run on clients, that sets the local player's food stat to a percentage of
 * its maximum and uses 0 when no argument is given.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdStarve : ConsoleCmdAbstract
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
			"starve"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
		if (localPlayer != null)
		{
			float hungerPercent = 0f;
			if (_params.Count > 0)
			{
				hungerPercent = Utils.ParseFloat(_params[0]);
			}
			// The percentage is scaled to the stat's maximum and rounded up, so 50 with a maximum
			// of 99 gives ceil(49.5) = 50; no clamping to 0-100 happens here.
			localPlayer.foodStat.SetLifeLevel(Mathf.CeilToInt(hungerPercent / 100f * localPlayer.foodStat.GetMaxLifeLevel()));
		}
	}

	public override string GetDescription()
	{
		return "Sets hunger level of the local player (0-100, default 0).";
	}
}
