/// <summary>
/// Slot change event that passes the slot number and its ItemStack.
/// </summary>
public delegate void XUiEvent_SlotChangedEventHandler(int slotNumber, ItemStack stack);
