/// <summary>
/// Parameterless UI notice that the tool stack changed.
/// </summary>
public delegate void XUiEvent_ToolStackChanged();
