/// <summary>
/// Parameterless UI notice that the backpack contents changed.
/// </summary>
public delegate void XUiEvent_BackpackItemsChanged();
