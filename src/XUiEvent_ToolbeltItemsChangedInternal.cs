/// <summary>
/// A second parameterless toolbelt notice, kept apart from XUiEvent_ToolbeltItemsChanged.
/// </summary>
public delegate void XUiEvent_ToolbeltItemsChangedInternal();
