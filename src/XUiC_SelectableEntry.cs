/// <summary>
/// A list entry that can be selected; subclasses show the state in SelectedChanged.
/// </summary>
public class XUiC_SelectableEntry : XUiController
{
	private bool selected;

	public bool Selected
	{
		get
		{
			return selected;
		}
		set
		{
			selected = value;
			SelectedChanged(value);
		}
	}

	protected virtual void SelectedChanged(bool _isSelected)
	{
	}
}
