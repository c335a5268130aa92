/*
 * Fills a fixed set of requirement rows with what a skill needs for its next level. Setting Skill
 * only marks the list dirty. The next Update rebuilds the filtered list and hands the requirements
 * to the cached rows in order, giving surplus rows an empty requirement that renders blank. Rows
 * are collected once in Init, so their count caps how many requirements can appear.
 */
using System.Collections.Generic;

public class XUiC_SkillRequirementList : XUiController
{
    private Skill skill;
    private List<XUiController> m_aControllerCache = new List<XUiController>();
    private List<Skill.Requirement> requirements = new List<Skill.Requirement>();
    private bool m_bWasDirty;
    private bool m_bProfession = false;

    public Skill Skill
    {
        get
        {
            return this.skill;
        }
        set
        {
            this.skill = value;
            this.m_bWasDirty = true;
        }
    }

    public override void Init()
    {
        base.Init();
        // The rows are cached once here, so children added later are never filled.
        XUiController[] childrenByType = this.GetChildrenByType<XUiC_SkillRequirementEntry>();
        for (int index = 0; index < childrenByType.Length; ++index)
        {
            if (childrenByType[index] != null)
            {
                this.m_aControllerCache.Add(childrenByType[index]);
            }
        }
    }

    public override void Update(float _dt)
    {
        if (m_bWasDirty)
        {
            this.requirements.Clear();
            if (this.skill != null)
            {
                for (int index = 0; index < this.skill.SkillRequirements.Count; index++)
                {
                    var requirement = this.skill.SkillRequirements[index];
                    // Only requirements for the next level are kept, so a skill at level 2 shows
                    // those with Level 3.
                    if (requirement.Level == this.skill.Level + 1)
                        this.requirements.Add(skill.SkillRequirements[index]);
                }

                int rowCount = this.m_aControllerCache.Count;
                int requirementCount = this.requirements.Count;
                for (int index = 0; index < rowCount; ++index)
                {
                    if (this.m_aControllerCache[index] is XUiC_SkillRequirementEntry)
                    {
                        // Requirements beyond the number of rows are not shown.
                        if (index < requirementCount)
                            ((XUiC_SkillRequirementEntry)this.m_aControllerCache[index]).Requirement = this.requirements[index];
                        else
                            ((XUiC_SkillRequirementEntry)this.m_aControllerCache[index]).Requirement = new Skill.Requirement();
                    }
                }
            }
            else
            {
                // With no skill, every row is blanked.
                int rowCount = this.m_aControllerCache.Count;
                for (int index = 0; index < rowCount; ++index)
                {
                    if (this.m_aControllerCache[index] is XUiC_SkillRequirementEntry)
                    {
                        ((XUiC_SkillRequirementEntry)this.m_aControllerCache[index]).Requirement = new Skill.Requirement();
                    }
                }
            }
            this.m_bWasDirty = false;
        }
        base.Update(_dt);
    }
}
