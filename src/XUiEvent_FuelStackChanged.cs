/// <summary>
/// Parameterless UI notice that the fuel stack changed.
/// </summary>
public delegate void XUiEvent_FuelStackChanged();
