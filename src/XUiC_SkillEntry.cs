/*
 * Shows one skill in the skill list by turning its fields into strings for the UI bindings, with
 * empty slots falling back to fixed values. Assigning Skill or changing hover refreshes the
 * bindings, and entering hover plays a click sound. The four colours come from layout attributes
 * parsed before display. OnOpen subscribes to the shared skill-experience event and OnClose
 * unsubscribes, so the pair must stay matched or a closed entry keeps refreshing.
 */
using UnityEngine;

public class XUiC_SkillEntry : XUiController
{
    private Skill skill;
    private string hoveredColorComplete;
    private string selectedColorComplete;
    private string hoveredColorBuy;
    private string selectedColorBuy;

    public bool IsSelected;
    public bool IsHovered;

    /// <summary>
    /// Assigning a skill, or null for an empty slot, forces a full binding refresh and clears hover
    /// so a reused entry loses the old highlight.
    /// </summary>
    public Skill Skill
    {
        get
        {
            return skill;
        }
        set
        {
            skill = value;
            RefreshBindings(true);
            this.IsDirty = true;
            IsHovered = false;
        }
    }

    protected override void OnHovered(OnHoverEventArgs _e)
    {
        base.OnHovered(_e);

        // An empty slot never shows hover and plays no sound.
        if (skill == null)
        {
            IsHovered = false;
            return;
        }

        // Acting only on a change in state keeps repeated hover events from replaying the click
        // sound.
        if(IsHovered != _e.IsOver)
        {
            IsHovered = _e.IsOver;
            RefreshBindings();

            if (_e.IsOver) Audio.Manager.PlayInsidePlayerHead("ui_Click3");
        }

    }

    /// <summary>
    /// Each known field fills value and returns true, while unknown field names return false; most
    /// cases give a null skill a fixed fallback so empty slots still bind.
    /// </summary>
    public override bool GetBindingValue(ref string value, BindingItem binding)
    {
        switch (binding.FieldName)
        {
            case "iconname":
                value = skill == null ? string.Empty : skill.Icon == null ? string.Empty : skill.Icon;
                return true;

            case "displayname":
                value = skill == null ? string.Empty : Localization.dictionary.ContainsKey(skill.TitleKey) ?  Localization.Get(skill.TitleKey) : skill.TitleKey;
                return true;

            case "level":
                value = skill == null ? string.Empty : skill.Level + "/" + skill.MaxLevel;
                return true;

            // islocked and notlocked always produce opposite strings, and a null skill counts as
            // locked.
            case "islocked":
                value = (skill == null ? "true" : skill.IsLocked.ToString());
                return true;

            case "notlocked":
                value = (skill == null ? "false" : (!skill.IsLocked).ToString());
                return true;

            case "isperk":
                value = skill == null ? string.Empty : (skill.IsPerk ? "xuiPerk" : skill.IsPassive ? "xuiPassive" : skill.IsCrafting ? "xuiCrafting" : "xuiProfession");
                return true;

            case "cost":
                // A cost of 1 gives "1" and the localized "xuiSkillPoint", a cost of 3 gives "3" and
                // the localized "xuiSkillPoints", and zero or less gives the localized free text.
                value = (skill == null ? string.Empty : skill.GetSkillPointCost() <= 0 ? Localization.Get("xulThisSkillLevelIsFree") : string.Format("{0} {1}", skill.GetSkillPointCost(), Localization.Get(skill.GetSkillPointCost() == 1 ? "xuiSkillPoint" : "xuiSkillPoints")));
                return true;

            case "skilllocked":
                // This is true only for a locked skill whose requirement list is empty, and
                // skillnotlocked below is its exact negation.
                value = skill == null ? "true" : (skill.IsLocked && skill.SkillRequirements.Count == 0).ToString();
                return true;

            case "skillnotlocked":
                value = skill == null ? "false" : (!skill.IsLocked || skill.SkillRequirements.Count != 0).ToString();
                return true;

            case "requirement":

                string requirementText = Localization.Get("xuiSkillRequirementsMet");
                bool hasRequirements = false;

                if (skill != null)
                {
                    // The text changes only when the out flag is set, and an empty SkillRequired
                    // name falls back to a localized key.
                    Skill.Requirement requiredSkill = skill.GetNextMissingRequirement(out hasRequirements);
                    if (hasRequirements)
                    {
                        string requiredSkillName = requiredSkill.SkillRequired != string.Empty ? requiredSkill.SkillRequired : Localization.Get("xuiTraderShard");
                        requirementText = string.Format(Localization.Get("xuiSkillRequirementsSkill"), requiredSkillName, requiredSkill.SkillLevelRequired.ToString());
                    }

                }
                value = requirementText;
                return true;

            case "buttoncolor":
                // The first colour goes to an unlocked skill that is either not a perk or can be
                // purchased, and the second goes to everything else, empty slots included.
                if (skill != null && !skill.IsLocked && (!skill.IsPerk || skill.CanPurchase()))
                {
                    value = hoveredColorComplete;
                }
                else
                    value = selectedColorComplete;
                return true;

            case "skillexists":
                value = (skill != null).ToString();
                return true;

            case "notselected":
                // These two are always opposite, switching together whenever hover or selection
                // changes.
                value = (IsHovered || IsSelected).ToString();
                return true;

            case "selected":
                value = (!IsHovered && !IsSelected).ToString();
                return true;

            case "hovercolor":
                // Selection outranks hover: a selected entry gets a fixed colour, a hovered one
                // gets selected_color_buy, and otherwise hovered_color_buy is used.
                value = IsSelected ? "[a81720]" : IsHovered ? selectedColorBuy : hoveredColorBuy;
                return true;

            case "categoryselected":
                value = IsSelected ? "[FFFFCC]" : "[D1DADF]";
                return true;

            case "progress":
                // The progress value is Level plus PercentThisLevel, divided by MaxLevel.
                value = skill == null ? "tooltipUnknown" : ((skill.Level + skill.PercentThisLevel) / skill.MaxLevel).ToString();
                return true;

            case "hasprogress":
                // A null skill reports true here even though progress reports an unknown key.
                value = skill == null ? "true" : ((skill.Level + skill.PercentThisLevel) / skill.MaxLevel > 0).ToString();
                return true;
        }
        return false;
    }

    /// <summary>
    /// Only the four colour attributes are consumed here, and every other name goes to the base.
    /// </summary>
    public override bool ParseAttribute(string name, string value, XUiController _parent)
    {
        switch (name)
        {
            case "hovered_color_complete":
                hoveredColorComplete = value;
                return true;
            case "selected_color_complete":
                selectedColorComplete = value;
                return true;
            case "hovered_color_buy":
                hoveredColorBuy = value;
                return true;
            case "selected_color_buy":
                selectedColorBuy = value;
                return true;
        }

        return base.ParseAttribute(name, value, _parent);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        XUiEventManager.Instance.OnSkillExperienceAdded += Instance_OnSkillExperienceAdded;
    }

    public override void OnClose()
    {
        base.OnClose();
        XUiEventManager.Instance.OnSkillExperienceAdded -= Instance_OnSkillExperienceAdded;
    }

    /// <summary>
    /// This fires for every skill, so the entry refreshes only when the skill is its own.
    /// </summary>
    private void Instance_OnSkillExperienceAdded(Skill skill, int experience)
    {
        if (Skill == skill)
        {
            this.RefreshBindings();
        }
    }

    public override void Update(float _dt)
    {
        base.Update(_dt);

        //failsafe to check if the mouse is still hovered over this element in case of a stale on hovered event.
        if (IsHovered)
        {
            // Hover clears through OnHovered when the pointer is over another object, so the
            // bindings refresh as well.
            if (UICamera.hoveredObject != ViewComponent.UiTransform.gameObject)
            {
                this.OnHovered(new OnHoverEventArgs(false));
            }
        }

    }

}
