/// <summary>
/// Cycles through the equipment slots, wrapping at both ends, and reports the chosen one.
/// </summary>
public class XUiC_SlotSelector : XUiC_Selector
{
	/// <summary>
	/// Raised in place of the base class's index event, which these overrides never raise.
	/// </summary>
	private XUiEvent_SelectedSlotChanged selectedSlotChanged;

	public event XUiEvent_SelectedSlotChanged OnSelectedSlotChanged
	{
		add
		{
			selectedSlotChanged += value;
		}
		remove
		{
			selectedSlotChanged -= value;
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		// Replaces the number the base class wrote with the slot's name.
		currentValue.Text = ((XMLData.Item.EnumEquipmentSlot)selectedIndex).ToString();
	}

	public override void BackPressed()
	{
		if (selectedIndex < 0)
		{
			// The base already decremented: back from 0 gives -1, which wraps to the last slot.
			selectedIndex = (int)XMLData.Item.EnumEquipmentSlot.Count - 1;
		}
		slotChanged();
	}

	public override void ForwardPressed()
	{
		// The base already incremented: forward from the last slot reaches Count and wraps to 0.
		if (selectedIndex >= (int)XMLData.Item.EnumEquipmentSlot.Count)
		{
			selectedIndex = 0;
		}
		slotChanged();
	}

	private void slotChanged()
	{
		currentValue.Text = ((XMLData.Item.EnumEquipmentSlot)selectedIndex).ToString();
		if (selectedSlotChanged != null)
		{
			selectedSlotChanged(selectedIndex);
		}
	}
}
