/// <summary>
/// The window that describes a buff; the buff's item entries (cures and causes) sit in it.
/// </summary>
public class XUiC_BuffInfoWindow : XUiC_InfoWindow
{
}
