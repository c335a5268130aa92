/// <summary>
/// Visibility change that passes the sending controller and the visibility details.
/// </summary>
public delegate void XUiEvent_OnVisibilityChanged(XUiController _sender, OnVisibilityEventArgs _e);
