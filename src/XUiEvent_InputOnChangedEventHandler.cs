/// <summary>
/// Input text change that passes the sending controller and its current text.
/// </summary>
public delegate void XUiEvent_InputOnChangedEventHandler(XUiController _sender, string _text);
