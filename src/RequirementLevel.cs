/*
 * Requirement met when the player's level is at least the number held in Value.
 */
using System;
using UnityEngine;

public class RequirementLevel : BaseRequirement
{
	private int levelToReach;

	public RequirementLevel()
	{
	}

	public override void SetupRequirement()
	{
		string arg = Localization.Get("ttRequireLevel", Localization.QuestPrefix);
		// Value is parsed once here and CheckRequirement uses the cached number, so
		// SetupRequirement must run first. A non-numeric Value makes Convert.ToInt32 throw.
		levelToReach = Convert.ToInt32(Value);
		Description = string.Format("{0} {1}", arg, levelToReach);
	}

	public override bool CheckRequirement()
	{
		if (!OwnerQuest.Active)
		{
			return true;
		}
		// The comparison is inclusive: with Value "5", a level-5 player passes.
		return XUiM_Player.GetLevel(XUiM_Player.GetPlayer()) >= levelToReach;
	}

	public override BaseRequirement Clone()
	{
		RequirementLevel requirementLevel = new RequirementLevel();
		requirementLevel.ID = ID;
		requirementLevel.Value = Value;
		return requirementLevel;
	}
}
