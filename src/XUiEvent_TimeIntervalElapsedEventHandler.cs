/// <summary>
/// Interval event that passes the time left as a float and the item stack control.
/// </summary>
public delegate void XUiEvent_TimeIntervalElapsedEventHandler(float timeLeft, XUiC_ItemStack _uiItemStack);
