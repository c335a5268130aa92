/// <summary>
/// Slot selection event that passes the index of the selected slot.
/// </summary>
public delegate void XUiEvent_SelectedSlotChanged(int index);
