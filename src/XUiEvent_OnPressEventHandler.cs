/// <summary>
/// Press event that passes the sending controller and the press details.
/// </summary>
public delegate void XUiEvent_OnPressEventHandler(XUiController _sender, OnPressEventArgs _e);
