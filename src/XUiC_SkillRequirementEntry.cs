/*
 * Displays one requirement of a skill: the target skill or player level, the level needed, and a
 * colour for met or unmet. Setting Requirement resolves the named skill from the local player's
 * skills and marks the entry dirty, so the next Update refreshes the bindings once. A requirement
 * with Level 0, which is what the requirement list gives unused rows, renders blank.
 */
using System;
using UnityEngine;

public class XUiC_SkillRequirementEntry : XUiController
{
    /// <summary>
    /// Localized lazily on first read and then cached, with the empty string meaning it has not
    /// been loaded yet.
    /// </summary>
    static string levelKeyword = string.Empty;
    public static string LevelKeyword
    {
        get
        {
            if (levelKeyword == string.Empty)
            {
                levelKeyword = Localization.Get("xuiSkillLevel");
            }
            return levelKeyword;
        }
    }

    private string metColorHex = "[a81720]";
    private string failMetColorHex = "[f3433d]";
    private Skill.Requirement requirement;
    private Skill requiredSkill;
    private bool m_bWasDirty = true;
    public Skill.Requirement Requirement
    {
        get
        {
            return this.requirement;
        }
        set
        {
            this.requirement = value;
            // With no skill name, requiredSkill stays null and the entry describes a player-level
            // requirement using the hazard icon and the level keyword.
            if (String.IsNullOrEmpty(requirement.SkillRequired))
                requiredSkill = null;
            else
                requiredSkill = XUiM_Player.GetPlayer(-1).Skills.GetSkillByName(this.requirement.SkillRequired);
            m_bWasDirty = true;
        }
    }

    public override bool GetBindingValue(ref string value, BindingItem binding)
    {
        // Level above zero marks a real requirement, and a default Requirement makes every field
        // blank or false.
        bool hasRequirement = this.requirement.Level > 0;
        switch (binding.FieldName)
        {
            case "hasrequirement":
                value = hasRequirement.ToString();
                return true;
            case "icon":
                value = string.Empty;
                if (hasRequirement)
                    value = requiredSkill == null ? SpriteCollections.HazardImage : requiredSkill.Icon;
                return true;
            case "displayname":
                value = !hasRequirement ? string.Empty : requiredSkill == null ? LevelKeyword : requiredSkill.Name;
                return true;
            case "levelrequired":
                value = !hasRequirement ? String.Empty : this.requirement.SkillLevelRequired.ToString();
                return true;
            case "levelprogress":
                value = string.Empty;
                if (!hasRequirement)
                    return true;
                // Perks show only their name, while other skills add the required level, as in
                // "Name 3".
                if (requiredSkill != null)
                    value = requiredSkill.IsPerk ? requiredSkill.Name : string.Format("{0} {1}", requiredSkill.Name, this.requirement.SkillLevelRequired);
                else
                    value = string.Format("{0} {1}", LevelKeyword, this.requirement.SkillLevelRequired);
                return true;
            case "levelcolor":
                // Unmet is the default, and met needs the current level to reach
                // SkillLevelRequired. A skill at level 2 against 3 stays unmet, and without a
                // skill the player's level is compared instead.
                value = this.failMetColorHex;
                if (hasRequirement)
                {
                    if (requiredSkill != null)
                        value = requiredSkill.Level < this.requirement.SkillLevelRequired ? failMetColorHex : metColorHex;
                    else
                        value = XUiM_Player.GetPlayer(-1).Level < this.requirement.SkillLevelRequired ? failMetColorHex : metColorHex;
                }
                return true;
        }
        return false;
    }

    private void Entry_OnCountChanged(XUiController _sender, OnCountChangedEventArgs _e)
    {
        this.m_bWasDirty = true;
    }

    public override void Update(float _dt)
    {
        // Refreshing here rather than in the setter means several changes within one frame cost
        // only one refresh.
        if (m_bWasDirty)
        {
            RefreshBindings(m_bWasDirty);
            m_bWasDirty = false;
        }
        base.Update(_dt);
    }

}
