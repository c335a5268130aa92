/*
 * A bar of category entries. Each entry names its category in the layout (category_name,
 * category_display, category_icon) and the workstation it belongs to (workstation, empty for the
 * player's own). Choosing an entry selects it and raises CategoryChanged with its name, display
 * name and icon; an empty name selects none.
 */
public class XUiC_CategoryList : XUiController
{
	private XUiC_CategoryEntry[] entries;

	private XUiC_CategoryEntry currentCategory;

	public event XUiEvent_CategoryChangedEventHandler CategoryChanged;

	public XUiC_CategoryEntry CurrentCategory
	{
		get
		{
			return currentCategory;
		}
		set
		{
			if (currentCategory != null)
			{
				currentCategory.Selected = false;
			}
			currentCategory = value;
			if (currentCategory != null)
			{
				currentCategory.Selected = true;
			}
		}
	}

	public string CurrentCategorySpriteName
	{
		get
		{
			return (currentCategory == null) ? string.Empty : currentCategory.SpriteName;
		}
	}

	public override void Init()
	{
		base.Init();
		entries = GetChildrenByType<XUiC_CategoryEntry>();
		SetupCategoriesByWorkstation(string.Empty);
	}

	/// <summary>
	/// Shows the categories of that workstation and hides the others; false when it has none.
	/// </summary>
	public bool SetupCategoriesByWorkstation(string _workstation)
	{
		bool found = false;
		for (int i = 0; i < entries.Length; i++)
		{
			XUiC_CategoryEntry entry = entries[i];
			string workstation;
			entry.CustomAttributes.TryGetValue("workstation", out workstation);
			bool shown = (workstation ?? string.Empty) == _workstation;
			entry.CategoryList = this;
			entry.CategoryName = shown ? entry.CustomAttributes["category_name"] : string.Empty;
			entry.CategoryDisplayName = shown ? entry.CustomAttributes["category_display"] : string.Empty;
			entry.SpriteName = shown ? entry.CustomAttributes["category_icon"] : string.Empty;
			entry.ViewComponent.IsVisible = shown;
			found |= shown;
		}
		CurrentCategory = null;
		return found;
	}

	public string GetCategory()
	{
		return (currentCategory == null) ? string.Empty : currentCategory.CategoryName;
	}

	public void SetCategory(string _categoryName)
	{
		XUiC_CategoryEntry category = null;
		for (int i = 0; i < entries.Length; i++)
		{
			if (_categoryName != string.Empty && entries[i].CategoryName == _categoryName)
			{
				category = entries[i];
			}
		}
		CurrentCategory = category;
		OnCategoryChanged();
	}

	public void OnCategoryChanged()
	{
		if (CategoryChanged != null)
		{
			CategoryChanged(GetCategory(), (currentCategory == null) ? string.Empty : currentCategory.CategoryDisplayName, CurrentCategorySpriteName);
		}
	}
}
