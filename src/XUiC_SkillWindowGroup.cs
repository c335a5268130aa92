/// <summary>
/// Coordinates the skill window. Each entry's press event marks the group dirty, and the next
/// Update pushes XUiC_SkillList.SelectedSkill into the info window, reading that static selection
/// rather than the pressed entry. The category list is filled from the "featSkill" workstation
/// categories, and a change sets the list's category and rebuilds it. OnOpen marks the group dirty
/// and resets the category with an empty name, which needs the category list to exist even though
/// Init checks it for null.
/// </summary>
public class XUiC_SkillWindowGroup : XUiController
{
    private XUiC_SkillEntry[] skillEntryList;
    private XUiC_SkillInfoWindow skillInfoWindow;
    private XUiC_SkillList skillList;
    private XUiC_CategoryList categoryList;

    public override void Init()
    {
        base.Init();

        this.skillList = this.GetChildByType<XUiC_SkillList>();
        this.skillInfoWindow = this.GetChildByType<XUiC_SkillInfoWindow>();

        XUiController[] childByType = this.GetChildrenByType<XUiC_SkillEntry>();
        this.skillEntryList = new XUiC_SkillEntry[childByType.Length];
        for (int i = 0; i < childByType.Length; i++)
        {
            this.skillEntryList[i] = (XUiC_SkillEntry)childByType[i];
            this.skillEntryList[i].OnPress += new XUiEvent_OnPressEventHandler(XUiC_SkillWindowGroup_OnPress);
        }

        XUiController childByType2 = this.GetChildByType<XUiC_CategoryList>();
        if (childByType2 != null)
        {
            this.categoryList = (XUiC_CategoryList)childByType2;
            bool m = this.categoryList.SetupCategoriesByWorkstation("featSkill");
            this.categoryList.CategoryChanged += this.CategoryList_CategoryChanged;
        }
    }

    private void CategoryList_CategoryChanged(string _categoryName, string _displayName, string _spriteName)
    {
        this.skillList.Category = _categoryName;
        this.skillList.RefreshSkillList();
    }

    private void XUiC_SkillWindowGroup_OnPress(XUiController _sender, System.EventArgs _e)
    {
        this.IsDirty = true;
    }

    public override void Update(float _dt)
    {
        base.Update(_dt);
        if (this.IsDirty)
        {
            if (this.skillInfoWindow != null)
            {
                this.skillInfoWindow.CurrentSkill = XUiC_SkillList.SelectedSkill;
            }
            this.IsDirty = false;
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        this.IsDirty = true;
        this.categoryList.SetCategory(string.Empty);
    }

}
