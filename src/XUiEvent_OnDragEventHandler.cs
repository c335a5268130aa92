/// <summary>
/// Drag event that passes the sending controller and the drag details.
/// </summary>
public delegate void XUiEvent_OnDragEventHandler(XUiController _sender, OnDragEventArgs _e);
