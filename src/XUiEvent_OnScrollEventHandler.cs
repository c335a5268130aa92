/// <summary>
/// Scroll event that passes the sending controller and the scroll details.
/// </summary>
public delegate void XUiEvent_OnScrollEventHandler(XUiController _sender, OnScrollEventArgs _e);
