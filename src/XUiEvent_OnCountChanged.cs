/// <summary>
/// Count change event that passes the sending controller and its event args.
/// </summary>
public delegate void XUiEvent_OnCountChanged(XUiController _sender, OnCountChangedEventArgs _e);
