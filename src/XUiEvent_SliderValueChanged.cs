/// <summary>
/// Slider event that passes the XUiC_Slider whose value changed.
/// </summary>
public delegate void XUiEvent_SliderValueChanged(XUiC_Slider _sender);
