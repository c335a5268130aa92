/// <summary>
/// Called when OK is pressed in a message box window.
/// </summary>
public interface IGUIWindowMessageBoxCallback
{
	void GUIWindowMessageBox_OnOkPressed();
}
