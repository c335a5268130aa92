/// <summary>
/// Page change event that passes the page number it changed to.
/// </summary>
public delegate void XUiEvent_PageNumberChangedEventHandler(int _pageNumber);
