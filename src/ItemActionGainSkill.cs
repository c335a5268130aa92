/*
 * Using the item gives experience to the skills it names, then it is used up.
 */
using UnityEngine;

public class ItemActionGainSkill : ItemAction
{
	public string[] SkillsToGain = new string[0];

	private int skillExp;

	public override void ReadFrom(DynamicProperties _props)
	{
		base.ReadFrom(_props);
		if (_props.Values["Skills_to_gain"] != null)
		{
			this.SkillsToGain = _props.Values["Skills_to_gain"].Split(',');
		}
		this.skillExp = _props.GetInt("Skill_exp", 0);
	}

	public override void ExecuteAction(ItemActionData _actionData, bool _bReleased)
	{
		if (!_bReleased || this.IsActionRunning(_actionData))
		{
			return;
		}
		_actionData.lastUseTime = Time.time;
		ItemActionGainSkill.GiveExperience(_actionData.invData.holdingEntity as EntityPlayer, this.SkillsToGain, this.skillExp);
		_actionData.invData.holdingEntity.inventory.DecItem(_actionData.invData.itemValue, 1);
	}

	/// <summary>
	/// Adds _exp to each named skill of the player.
	/// </summary>
	public static void GiveExperience(EntityPlayer _player, string[] _skills, int _exp)
	{
		if (_player == null || _exp <= 0)
		{
			return;
		}
		foreach (string name in _skills)
		{
			Skill skill = _player.Skills.GetSkillByName(name);
			if (skill != null)
			{
				skill.AddExperience(_exp, true, -1, true);
			}
		}
	}
}
