/// <summary>
/// Parameterless UI notice that the toolbelt contents changed.
/// </summary>
public delegate void XUiEvent_ToolbeltItemsChanged();
