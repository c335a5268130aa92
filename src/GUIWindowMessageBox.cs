using UnityEngine;

/// <summary>
/// A message with a header and an OK button. OK closes the box and tells the callback.
/// </summary>
public class GUIWindowMessageBox : GUIWindow
{
	public static string ID = typeof(GUIWindowMessageBox).Name;

	public string header = string.Empty;

	public string message = string.Empty;

	private readonly IGUIWindowMessageBoxCallback callback;

	public GUIWindowMessageBox(IGUIWindowMessageBoxCallback _callback) : base(ID, 400, 160, true)
	{
		callback = _callback;
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		GUILayout.BeginVertical();
		GUILayout.Label(Localization.Get(header));
		GUILayout.Label(Localization.Get(message));
		if (GUILayoutButton("GuiLbl_Ok") && _inputActive)
		{
			OnOkPressed();
		}
		GUILayout.EndVertical();
	}

	public void OnOkPressed()
	{
		windowManager.Close(this);
		if (callback != null)
		{
			callback.GUIWindowMessageBox_OnOkPressed();
		}
	}
}
