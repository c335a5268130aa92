/*
 * A set of XUi windows that the window manager opens and closes together under one name. The
 * group's controller holds the windows' controllers; opening shows the windows, runs OnOpen
 * through the controllers and, when the controller asks for it, opens the backpack beside them.
 */
using System.Collections.Generic;

public class XUiWindowGroup : GUIWindow
{
	public XUiController Controller;

	public bool isShowing;

	/// <summary>
	/// The windows sit side by side and are recentred when one of them changes size.
	/// </summary>
	public bool UseStackPanelAlignment;

	/// <summary>
	/// The group is open while a game is running (the HUD, the toolbelt...).
	/// </summary>
	public bool OpenInGame;

	public XUiWindowGroup(string _id)
		: base(_id)
	{
	}

	public string ID
	{
		get
		{
			return id;
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		isShowing = true;
		List<XUiController> windows = Controller.Children;
		for (int i = 0; i < windows.Count; i++)
		{
			windows[i].ViewComponent.UiTransform.gameObject.SetActive(windows[i].ViewComponent.IsVisible);
		}
		Controller.OnOpen();
		if (Controller.OpenBackpackOnOpen() && id != "backpack" && !windowManager.IsWindowOpen("backpack"))
		{
			windowManager.Open("backpack", false, false, true);
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		isShowing = false;
		Controller.OnClose();
		List<XUiController> windows = Controller.Children;
		for (int i = 0; i < windows.Count; i++)
		{
			windows[i].ViewComponent.UiTransform.gameObject.SetActive(false);
		}
	}
}
