/// <summary>
/// Called after the GUI window manager finishes looping over its windows.
/// </summary>
public interface IGUIWindowAfterLoopCallback
{
	void OnAfterWindowLoop();
}
