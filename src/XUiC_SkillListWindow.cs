/// <summary>
/// Drives the skill window header: the localized available-points text, the current category's
/// display name and the category bar colour. Init links the child skill list and category list and
/// registers itself with the list. The skill list child is required, since Init dereferences it. A
/// category change stores the display name and colour and re-reads the point count. availSkillText
/// reads the player's skill points again on every binding refresh, so it stays current even without a
/// category change.
/// </summary>
public class XUiC_SkillListWindow : XUiController
{
    private int availSkillPoints;
    private string availSkillPointsFormatString = string.Empty;
    private XUiC_CategoryList categoryList;
    private string currCategory = "xuiAll";
    private string barBackSpriteName = string.Empty;
    private XUiC_SkillList skillList;

    public override void Init()
    {
        base.Init();
        availSkillPointsFormatString = Localization.Get("xuiSkillPointsAvailable");

        this.skillList = this.GetChildByType<XUiC_SkillList>();

        XUiController childByType = this.GetChildByType<XUiC_CategoryList>();
        if (childByType != null)
        {
            this.categoryList = (XUiC_CategoryList)childByType;
            this.categoryList.CategoryChanged += this.CategoryList_CategoryChanged;
        }
        this.skillList.CategoryList = this.categoryList;
        this.skillList.SkillListWindow = this;

    }

    private void CategoryList_CategoryChanged(string _categoryName, string _displayName, string _spriteName)
    {
        currCategory = _displayName;
        barBackSpriteName = _spriteName;
        availSkillPoints = XUiM_Player.GetPlayer().SkillPoints;
    }

    public override bool GetBindingValue(ref string value, BindingItem binding)
    {
        switch (binding.FieldName)
        {
            case "availSkillText":
                value = string.Empty;
                if (this.skillList != null)
                {
                    value = string.Format(availSkillPointsFormatString, XUiM_Player.GetPlayer().SkillPoints);
                }
                return true;
            case "headerTitle":
                value = currCategory;
                return true;
            case "barBackColor":
                value = barBackSpriteName;
                return true;
        }
        return false;
    }
}
