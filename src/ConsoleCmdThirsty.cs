/*
 * Console command, also run on clients, that sets the local player's drink stat to a percentage of
 * its maximum and uses 0 when no argument is given.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdThirsty : ConsoleCmdAbstract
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
			"thirsty"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		EntityPlayer localPlayer = GameManager.Instance.World.GetLocalPlayer();
		if (localPlayer != null)
		{
			float percent = 0f;
			if (_params.Count > 0)
			{
				percent = Utils.ParseFloat(_params[0]);
			}
			// The percentage is scaled to the stat's maximum and rounded up, so 33.3 with a
			// maximum of 80 gives ceil(26.64) = 27; values are not clamped here.
			localPlayer.drinkStat.SetLifeLevel(Mathf.CeilToInt(percent / 100f * localPlayer.drinkStat.GetMaxLifeLevel()));
		}
	}

	public override string GetDescription()
	{
		return "Sets thirst level of the local player (0-100, default 0).";
	}
}
