/*
 * Adds experience directly to one of the local player's skills on a client. Every argument except
 * the last is joined with spaces into the skill name, and the last is the amount, so at least two
 * arguments are needed. The skill is looked up before the amount is parsed, so an unknown skill is
 * reported even when the amount is also invalid.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdSelfSkillExp : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"skillexp"
		};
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
		if (GameManager.IsDedicatedServer)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("This command does not work on the dedicated server. It is executed on the client instead. In order for this to work you need to specify the clientcommandsallowed flag (see serverconfig.xml file)");
			return;
		}
		if (_params.Count < 2)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Directly adds some experience to a skill.");
			return;
		}
		EntityPlayerLocal localPlayer = GameManager.Instance.World.GetLocalPlayer();
		// For "skillexp Heavy Armor 50", lastIndex is 3 - 2 = 1, the loop appends _params[1] to
		// give "Heavy Armor", and the amount comes from _params[2].
		int lastIndex = _params.Count - 2;
		string skillName = _params[0];
		for (int i = 1; i <= lastIndex; i++)
		{
			skillName = skillName + " " + _params[i];
		}
		Skill skillByName = localPlayer.Skills.GetSkillByName(skillName);
		if (skillByName == null)
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Skill '" + skillName + "' does not exit.");
			return;
		}
		int expAmount;
		if (int.TryParse(_params[lastIndex + 1], out expAmount))
		{
			if (expAmount < 0)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("The amount must be 0 or greater.");
				return;
			}
			// Negative amounts are rejected just above, so only zero or positive values reach
			// AddExperience.
			skillByName.AddExperience(expAmount, true, localPlayer.entityId, true);
		}
		else
		{
			SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Failed parsing parameter 'amount'.");
		}
	}

	public override string GetDescription()
	{
		return "Triggers adding exp to a skill. Does not consider kill dralemex count etc.";
	}
}
