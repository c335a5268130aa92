/// <summary>
/// Selection event that passes the index that was selected.
/// </summary>
public delegate void XUiEvent_SelectedIndexChanged(int index);
