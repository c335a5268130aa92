/*
 * A count between 0 and MaxCount that "countDown" and "countUp" change by Step and "countMax" sets
 * to the largest multiple of Step; the label binding is "count".
 */
public class XUiC_Counter : XUiController
{
	private int count;

	public int MaxCount;

	public int Step = 1;

	public event XUiEvent_OnCountChanged OnCountChanged;

	public int Count
	{
		get
		{
			return count;
		}
		set
		{
			count = value;
			RefreshBindings(false);
			if (OnCountChanged != null)
			{
				OnCountChanged(this, new OnCountChangedEventArgs
				{
					Count = count
				});
			}
		}
	}

	public override void Init()
	{
		base.Init();
		GetChildById("countDown").OnPress += delegate
		{
			if (count - Step >= 0)
			{
				Count = count - Step;
			}
		};
		GetChildById("countUp").OnPress += delegate
		{
			if (count + Step <= MaxCount)
			{
				Count = count + Step;
			}
		};
		GetChildById("countMax").OnPress += delegate
		{
			SetToMaxCount();
		};
	}

	public void SetToMaxCount()
	{
		Count = MaxCount / Step * Step;
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		if (_binding.FieldName == "count")
		{
			_value = count.ToString();
			return true;
		}
		return false;
	}
}
