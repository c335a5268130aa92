/// <summary>
/// Input submit that passes the sending controller and the submitted text.
/// </summary>
public delegate void XUiEvent_InputOnSubmitEventHandler(XUiController _sender, string _text);
