/// <summary>
/// Hover event that passes the sending controller and the hover details.
/// </summary>
public delegate void XUiEvent_OnHoverEventHandler(XUiController _sender, OnHoverEventArgs _e);
