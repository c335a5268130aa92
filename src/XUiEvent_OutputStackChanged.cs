/// <summary>
/// Parameterless UI notice that the output stack changed.
/// </summary>
public delegate void XUiEvent_OutputStackChanged();
