/*
 * Steps an index back and forth with its "back" and "forward" buttons and shows it in the
 * "currentValue" label. The buttons move the index first; BackPressed and ForwardPressed then show
 * it and report it (subclasses wrap it to their range).
 */
public class XUiC_Selector : XUiController
{
	protected int selectedIndex;

	protected XUiV_Label currentValue;

	private XUiEvent_SelectedIndexChanged selectedIndexChanged;

	public event XUiEvent_SelectedIndexChanged OnSelectedIndexChanged
	{
		add
		{
			selectedIndexChanged += value;
		}
		remove
		{
			selectedIndexChanged -= value;
		}
	}

	public override void Init()
	{
		base.Init();
		currentValue = (XUiV_Label)GetChildById("currentValue").ViewComponent;
		GetChildById("back").OnPress += delegate
		{
			selectedIndex--;
			BackPressed();
		};
		GetChildById("forward").OnPress += delegate
		{
			selectedIndex++;
			ForwardPressed();
		};
	}

	public override void OnOpen()
	{
		base.OnOpen();
		currentValue.Text = selectedIndex.ToString();
	}

	public virtual void BackPressed()
	{
		if (selectedIndex < 0)
		{
			selectedIndex = 0;
		}
		indexChanged();
	}

	public virtual void ForwardPressed()
	{
		indexChanged();
	}

	private void indexChanged()
	{
		currentValue.Text = selectedIndex.ToString();
		if (selectedIndexChanged != null)
		{
			selectedIndexChanged(selectedIndex);
		}
	}
}
