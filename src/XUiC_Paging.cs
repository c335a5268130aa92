/// <summary>
/// A page counter from 0 to LastPageNumber with "pageUp" (next) and "pageDown" (previous) buttons;
/// the page shows one-based through the binding "pagenumber".
/// </summary>
public class XUiC_Paging : XUiController
{
	private int currentPageNumber;

	public int LastPageNumber;

	public event XUiEvent_PageChangedEventHandler OnPageChanged;

	public int CurrentPageNumber
	{
		get
		{
			return currentPageNumber;
		}
	}

	public override void Init()
	{
		base.Init();
		GetChildById("pageUp").OnPress += delegate
		{
			PageUp();
		};
		GetChildById("pageDown").OnPress += delegate
		{
			PageDown();
		};
	}

	public void PageUp()
	{
		if (currentPageNumber < LastPageNumber)
		{
			setPage(currentPageNumber + 1);
		}
	}

	public void PageDown()
	{
		if (currentPageNumber > 0)
		{
			setPage(currentPageNumber - 1);
		}
	}

	public void Reset()
	{
		setPage(0);
	}

	private void setPage(int _page)
	{
		currentPageNumber = _page;
		RefreshBindings(false);
		if (OnPageChanged != null)
		{
			OnPageChanged();
		}
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		if (_binding.FieldName == "pagenumber")
		{
			_value = (currentPageNumber + 1).ToString();
			return true;
		}
		return false;
	}
}
