/*
 * Reading a book or schematic: unlocks its recipes and gives its skills experience, then the item
 * is used up. Recipes_to_learn locks those recipes until then.
 */
using UnityEngine;

/// <summary>
/// ReadFrom fills the fields once from the item's properties, and every use of the item shares
/// them. ExecuteAction only reads them.
/// </summary>
public class ItemActionLearnRecipe : ItemAction
{
	public string[] RecipesToLearn = new string[0];

	public string[] SkillsToGain = new string[0];

	public string Title;

	public string Description;

	/// <summary>
	/// Experience passed to GiveExperience for each listed skill on every use. It is 0 when
	/// Skill_exp is absent.
	/// </summary>
	private int skillExp;

	public override void ReadFrom(DynamicProperties _props)
	{
		base.ReadFrom(_props);
		if (_props.Values["Recipes_to_learn"] != null)
		{
			this.RecipesToLearn = _props.Values["Recipes_to_learn"].Split(',');
			foreach (string recipe in this.RecipesToLearn)
			{
				CraftingManager.LockRecipe(recipe, CraftingManager.RecipeLockTypes.Item);
			}
		}
		if (_props.Values["Skills_to_gain"] != null)
		{
			this.SkillsToGain = _props.Values["Skills_to_gain"].Split(',');
		}
		this.skillExp = _props.GetInt("Skill_exp", 0);
		// Title and Description hold localized text, looked up from the keys given in the
		// properties.
		this.Title = Localization.Get(_props.GetString("Title", string.Empty), string.Empty);
		this.Description = Localization.Get(_props.GetString("Description", string.Empty), string.Empty);
	}

	public override void ExecuteAction(ItemActionData _actionData, bool _bReleased)
	{
		// The action fires on release of the trigger, not on the press, and not while the action
		// is still running from an earlier use.
		if (!_bReleased || this.IsActionRunning(_actionData))
		{
			return;
		}
		_actionData.lastUseTime = Time.time;
		foreach (string recipe in this.RecipesToLearn)
		{
			CraftingManager.UnlockRecipe(recipe);
		}
		// The holder is cast with 'as', so a holder that is not an EntityPlayer passes null to
		// GiveExperience.
		ItemActionGainSkill.GiveExperience(_actionData.invData.holdingEntity as EntityPlayer, this.SkillsToGain, this.skillExp);
		// One item is taken from the holder's inventory only after the recipes are unlocked and
		// the experience is given.
		_actionData.invData.holdingEntity.inventory.DecItem(_actionData.invData.itemValue, 1);
	}
}
