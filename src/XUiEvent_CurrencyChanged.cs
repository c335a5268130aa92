/// <summary>
/// Parameterless UI notice that the currency changed.
/// </summary>
public delegate void XUiEvent_CurrencyChanged();
