/*
 * Requirement met when the player currently shows a status effect whose buff class Id equals ID,
 * ignoring case. Its description uses the name of the buff class found for ID.
 */
using System;
using System.Collections.Generic;

public class RequirementBuff : BaseRequirement
{
	private string buffName = string.Empty;

	public RequirementBuff()
	{
	}

	public override void SetupRequirement()
	{
		Description = string.Format("{0} {1}", Localization.Get("ttRequireStatus", Localization.QuestPrefix), MultiBuffClass.FindClass(ID).Name);
	}

	public override bool CheckRequirement()
	{
		// An inactive owner quest always passes, so the status effect is checked only while the
		// quest is active.
		if (!OwnerQuest.Active)
		{
			return true;
		}
		List<EntityUINotification> notifications = XUiM_Player.GetPlayer().Stats.Notifications;
		// Scans the player's UI notifications, skips entries without a Buff, and returns true at
		// the first case-insensitive Id match.
		for (int i = 0; i < notifications.Count; i++)
		{
			if (notifications[i].Buff != null)
			{
				if (notifications[i].Buff.MultiBuffClass.Id.ToLower() == ID.ToLower())
				{
					return true;
				}
			}
		}
		return false;
	}

	public override BaseRequirement Clone()
	{
		RequirementBuff requirementBuff = new RequirementBuff();
		requirementBuff.ID = ID;
		requirementBuff.Value = Value;
		return requirementBuff;
	}
}
