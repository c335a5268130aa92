/// <summary>
/// Parameterless UI notice that the current page changed.
/// </summary>
public delegate void XUiEvent_PageChangedEventHandler();
