/// <summary>
/// Layer selection event that passes the index of the selected layer.
/// </summary>
public delegate void XUiEvent_SelectedLayerChanged(int index);
