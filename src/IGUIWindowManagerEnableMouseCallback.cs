/// <summary>
/// Called when the GUI window manager turns the mouse on or off.
/// </summary>
public interface IGUIWindowManagerEnableMouseCallback
{
	void OnGUIWindowManagerMouseEnabled(bool _bEnabled);
}
