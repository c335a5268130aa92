/// <summary>
/// A second parameterless backpack change notice, kept apart from XUiEvent_BackpackItemsChanged.
/// </summary>
public delegate void XUiEvent_BackpackItemsChangedInternal();
