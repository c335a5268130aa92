/// <summary>
/// Details panel for the skill chosen in the skill list: icon, localized title, description, level,
/// cost, the next missing requirement and the player's skill points. Setting CurrentSkill rebuilds
/// the skill action list, passes the skill to the requirement and attribute lists, and refreshes
/// the bindings. While the window is open, it listens for skill experience events. When an event
/// names the shown skill, it redoes the same refresh. The listener is removed on close.
/// </summary>
public class XUiC_SkillInfoWindow : XUiController
{
	private XUiC_ItemActionList actionList;

	private XUiC_SkillRequirementList requirementList;

	private XUiC_SkillAttributeList attributeList;

	private string skillPointsLabel;

	private Skill currentSkill;

	public Skill CurrentSkill
	{
		get
		{
			return currentSkill;
		}
		set
		{
			currentSkill = value;
			if (actionList != null)
			{
				// Runs after the field is set, so the action list is rebuilt every time the shown
				// skill changes.
				actionList.SetCraftingActionList(XUiC_ItemActionList.ItemActionListTypes.Skill, this);
			}
			if (requirementList != null)
			{
				requirementList.Skill = value;
				attributeList.Skill = value;
			}
			RefreshBindings();
		}
	}

	public override void Init()
	{
		base.Init();
		actionList = GetChildByType<XUiC_ItemActionList>();
		requirementList = GetChildByType<XUiC_SkillRequirementList>();
		attributeList = GetChildByType<XUiC_SkillAttributeList>();
		skillPointsLabel = Localization.Get("skillPoints");
	}

	public override void OnOpen()
	{
		base.OnOpen();
		if (actionList != null)
		{
			actionList.SetCraftingActionList(XUiC_ItemActionList.ItemActionListTypes.Skill, this);
		}
		XUiEventManager.Instance.OnSkillExperienceAdded += HandleSkillExperienceAdded;
		RefreshBindings();
	}

	public override void OnClose()
	{
		base.OnClose();
		XUiEventManager.Instance.OnSkillExperienceAdded -= HandleSkillExperienceAdded;
	}

	private void HandleSkillExperienceAdded(Skill _skill, int _experience)
	{
		// Reference equality: only the very Skill object on display triggers a refresh, not
		// another object with the same id.
		if (currentSkill == _skill)
		{
			RefreshBindings();
			if (requirementList != null)
			{
				requirementList.Skill = _skill;
				attributeList.Skill = _skill;
			}
		}
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		string prefix;
		switch (binding.FieldName)
		{
		case "icon":
			value = ((currentSkill == null) ? "ui_game_symbol_skills" : currentSkill.Icon);
			return true;
		case "title":
			// Falls back to the raw title key when it has no translation, and the result is always
			// upper-cased.
			value = ((currentSkill == null) ? "NULL SKILL!!!!" : (Localization.dictionary.ContainsKey(currentSkill.TitleKey) ? Localization.Get(currentSkill.TitleKey) : currentSkill.TitleKey)).ToUpper();
			return true;
		case "description":
			value = ((currentSkill == null) ? string.Empty : Localization.Get(currentSkill.DescriptionKey));
			return true;
		case "level":
			value = ((currentSkill == null) ? string.Empty : (currentSkill.Level.ToString() + "/" + currentSkill.MaxLevel));
			return true;
		case "topLockedColor":
			value = ((currentSkill == null) ? "false" : currentSkill.IsLocked.ToString());
			return true;
		case "topNotLockedColor":
			value = ((currentSkill == null) ? "true" : (!currentSkill.IsLocked).ToString());
			return true;
		case "reqType":
			value = ((currentSkill == null) ? string.Empty : (currentSkill.IsPerk ? "perk" : (currentSkill.IsPassive ? "ui_game_symbol_skills" : (currentSkill.IsCrafting ? "ui_game_symbol_skills" : "ui_game_symbol_skills"))));
			return true;
		case "reqAmount":
			// A cost of 0 or less gives the localized "xuiResearched", 1 gives "1" and the localized
			// "xuiSkillPoint", and 3 gives "3" and the localized "xuiSkillPoints".
			value = ((currentSkill == null) ? string.Empty : ((currentSkill.GetSkillPointCost() <= 0) ? Localization.Get("xuiResearched") : $"{currentSkill.GetSkillPointCost()} {((currentSkill.GetSkillPointCost() == 1) ? Localization.Get("xuiSkillPoint") : Localization.Get("xuiSkillPoints"))}"));
			return true;
		case "contentVisible":
			// Content shows only for a locked skill with no requirements; contentNotVisible below
			// is its exact negation.
			value = ((currentSkill == null) ? "false" : (currentSkill.IsLocked && currentSkill.SkillRequirements.Count == 0).ToString());
			return true;
		case "contentNotVisible":
			value = ((currentSkill == null) ? "true" : (!currentSkill.IsLocked || currentSkill.SkillRequirements.Count != 0).ToString());
			return true;
		case "lockedReq":
		{
			// Stays "xuiResearched" unless GetNextMissingRequirement reports, through its out
			// flag, that a requirement is still missing.
			value = Localization.Get("xuiResearched");
			bool hasMissingRequirement = false;
			if (currentSkill != null)
			{
				Skill.Requirement nextMissingRequirement = currentSkill.GetNextMissingRequirement(out hasMissingRequirement);
				if (hasMissingRequirement)
				{
					// An empty required-skill name is shown as the localized unknown text,
					// followed by the required level.
					prefix = ((!(nextMissingRequirement.SkillRequired == string.Empty)) ? nextMissingRequirement.SkillRequired : Localization.Get("xuiUnknown"));
					value = $"{prefix}: {nextMissingRequirement.SkillLevelRequired}";
				}
			}
			return true;
		}
		case "visible":
			value = (currentSkill != null).ToString();
			return true;
		case "skillPointLabel":
			prefix = skillPointsLabel;
			value = $"{prefix} {0}";
			// Outside a running game, or without a player, the label keeps the count 0.
			if (XUi.IsGameRunning() && XUiM_Player.GetPlayer() != null)
			{
				value = $"{prefix} {XUiM_Player.GetPlayer().SkillPoints}";
			}
			return true;
		case "perkCost":
			// Binds the skill's progress into its current level.
			value = ((currentSkill == null) ? "0" : currentSkill.PercentThisLevel.ToString());
			return true;
		case "showPerks":
			value = ((currentSkill == null) ? "false" : (!currentSkill.IsPerk).ToString());
			return true;
		}
		return false;
	}
}
