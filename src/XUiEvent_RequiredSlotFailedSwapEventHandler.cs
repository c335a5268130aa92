/// <summary>
/// Passes the stack involved when a swap into a required slot fails.
/// </summary>
public delegate void XUiEvent_RequiredSlotFailedSwapEventHandler(ItemStack stack);
