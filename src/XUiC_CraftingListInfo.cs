/// <summary>
/// Keeps a header on the crafting screen up to date: the category name and icon, the page number
/// and the unlocked-recipe count. Init finds the optional child views and subscribes to the
/// category list's CategoryChanged and the recipe list's PageNumberChanged events; those handlers,
/// the CategoryName setter, OnOpen and CraftingManager.RecipeUnlocked (subscribed in OnOpen,
/// removed in OnClose) store values and set isDirty. Update, while the group is shown, rewrites
/// each view it found once per dirty flag: page 0 shows as 1, and 7 unlocked of 40 shows as 007/40.
/// Missing views are skipped.
/// </summary>
public class XUiC_CraftingListInfo : XUiController
{
    public string CategoryName
    {
        get
        {
            return this.categoryName;
        }
        set
        {
            this.isDirty |= (this.categoryName != value);
            this.categoryName = value;
        }
    }

    public override void Init()
    {
        base.Init();
        XUiController childById = base.GetChildById("categoryIcon");
        if (childById != null)
        {
            this.categoryIcon = childById.ViewComponent as XUiV_Sprite;
        }
        XUiController childById2 = base.GetChildById("categoryLabel");
        if (childById2 != null)
        {
            this.categoryName_Label = childById2.ViewComponent as XUiV_Label;
        }
        childById2 = base.GetChildById("label_number");
        if (childById2 != null)
        {
            this.lockedNumber_Label = childById2.ViewComponent as XUiV_Label;
        }
        XUiController childById3 = base.GetChildById("categoryList");
        if (childById3 != null)
        {
            this.categoryList = (XUiC_CategoryList)childById3;
            this.categoryList.CategoryChanged += new XUiEvent_CategoryChangedEventHandler(this.CategoryList_CategoryChanged);
        }
        XUiController childById4 = base.GetChildById("recipeList");
        if (childById4 != null)
        {
            ((XUiC_RecipeList)childById4).PageNumberChanged += new XUiEvent_PageNumberChangedEventHandler(this.XUiEvent_PageNumberChanged);
        }
        XUiController childById5 = base.GetChildById("page");
        if (childById5 != null)
        {
            this.pageNumber_Label = childById5.ViewComponent as XUiV_Label;
        }
        this.isDirty = true;
    }

    private void CategoryList_CategoryChanged(string _categoryName, string _categoryDisplayName, string _icon)
    {
        this.CategoryName = _categoryDisplayName;
        this.categoryIconName = _icon;
    }

    private void XUiEvent_PageNumberChanged(int _pageNumber)
    {
        this.isDirty |= (this.pageNumber != _pageNumber);
        this.pageNumber = _pageNumber;
    }

    public override void OnOpen()
    {
        base.OnOpen();
        this.isDirty = true;
        CraftingManager.RecipeUnlocked += new CraftingManager.OnRecipeUnlocked(this.RecipeUnlocked);
    }

    public override void OnClose()
    {
        base.OnClose();
        CraftingManager.RecipeUnlocked -= new CraftingManager.OnRecipeUnlocked(this.RecipeUnlocked);
    }

    private void RecipeUnlocked(string _recipeName)
    {
        this.isDirty = true;
    }

    public override void Update(float _dt)
    {
        if (!this.windowGroup.isShowing)
        {
            return;
        }
        if (this.isDirty)
        {
            if (this.categoryName_Label != null)
            {
                this.categoryName_Label.Text = Localization.Get(this.categoryName, string.Empty);
            }
            if (this.categoryIcon != null)
            {
                this.categoryIcon.SpriteName = this.categoryIconName;
            }
            if (this.pageNumber_Label != null)
            {
                this.pageNumber_Label.Text = (this.pageNumber + 1).ToString();
            }
            if (this.lockedNumber_Label != null)
            {
                this.lockedNumber_Label.Text = string.Format("{0:000}/{1}", CraftingManager.GetUnlockedRecipeCount(), CraftingManager.GetLockedRecipeCount());
            }
            this.isDirty = false;
        }
        base.Update(_dt);
    }

    private string categoryName = "xuiCraftingItemsAll";

    private string categoryIconName = "ui_game_symbol_crafting";

    private bool isDirty;

    private int pageNumber;

    private XUiV_Label categoryName_Label;

    private XUiV_Label pageNumber_Label;

    private XUiV_Sprite categoryIcon;

    private XUiV_Label lockedNumber_Label;

    private XUiC_CategoryList categoryList;
}
