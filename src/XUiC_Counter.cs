/*
 * A count between MinCount (0 unless a subclass sets it) and MaxCount that "countDown" and
 * "countUp" change by Step and "countMax" sets to the largest multiple of Step; the label binding
 * is "count".
 */
public class XUiC_Counter : XUiController
{
	protected int count;

	protected int MinCount;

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
			if (count - Step >= MinCount)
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
