/// <summary>
/// Parameterless UI notice that the input stack changed.
/// </summary>
public delegate void XUiEvent_InputStackChanged();
