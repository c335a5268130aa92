using UnityEngine;

/// <summary>
/// A window of the window manager that is an NGUI window of the scene: its id is the window's
/// EnumNGUIWindow name. Opening shows that window and sends OnOpen to its objects; closing sends
/// OnClose and hides it.
/// </summary>
public class GUIWindowNGUI : GUIWindow
{
	protected readonly EnumNGUIWindow nguiWindow;

	public GUIWindowNGUI(EnumNGUIWindow _nguiWindow) : base(_nguiWindow.ToString())
	{
		nguiWindow = _nguiWindow;
	}

	public override void OnOpen()
	{
		Transform window = NGUIWindowManager.Instance.Open(nguiWindow);
		if (window != null)
		{
			window.gameObject.SendMessage("OnOpen", SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void OnClose()
	{
		if (NGUIWindowManager.Instance.IsShowing(nguiWindow))
		{
			NGUIWindowManager.Instance.GetWindow(nguiWindow).gameObject.SendMessage("OnClose", SendMessageOptions.DontRequireReceiver);
		}
		NGUIWindowManager.Instance.Close(nguiWindow);
	}
}
