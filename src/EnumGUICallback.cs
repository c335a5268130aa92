/// <summary>
/// The messages the window managers send to a window's objects (by name, as SendMessage does).
/// </summary>
public enum EnumGUICallback
{
	OnWindowOpen
}
