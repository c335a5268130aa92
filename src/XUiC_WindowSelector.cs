/*
 * The tab bar over the player's windows: one button per window group, with the group's name as its
 * id. Pressing a tab closes the group shown before and opens the tab's group; the tab of the shown
 * group is drawn selected.
 */
public class XUiC_WindowSelector : XUiController
{
	/// <summary>
	/// Set by a window that reopened the selector itself: the next switch leaves the window shown
	/// before open.
	/// </summary>
	public static bool OverrideClose;

	private string selected = string.Empty;

	public override void Init()
	{
		base.Init();
		for (int i = 0; i < children.Count; i++)
		{
			if (children[i].ViewComponent is XUiV_Button)
			{
				children[i].OnPress += delegate(XUiController _sender, OnPressEventArgs _e)
				{
					OpenSelectorAndWindow(_sender.ViewComponent.ID);
				};
			}
		}
	}

	public void SetSelected(string _name)
	{
		selected = _name;
		for (int i = 0; i < children.Count; i++)
		{
			XUiV_Button tab = children[i].ViewComponent as XUiV_Button;
			if (tab != null)
			{
				tab.Selected = tab.ID == _name;
			}
		}
	}

	/// <summary>
	/// Shows the selector's group and the named window group in place of the one shown before.
	/// </summary>
	public static void OpenSelectorAndWindow(string _name)
	{
		XUiC_WindowSelector selector = XUi.Instance.GetChildByType<XUiC_WindowSelector>();
		GUIWindowManager windowManager = GameManager.Instance.windowManager;
		if (!OverrideClose && selector.selected != string.Empty && selector.selected != _name && windowManager.IsWindowOpen(selector.selected))
		{
			windowManager.Close(selector.selected);
		}
		OverrideClose = false;
		if (!windowManager.IsWindowOpen(selector.WindowGroup.ID))
		{
			windowManager.Open(selector.WindowGroup.ID, false, false, true);
		}
		if (!windowManager.IsWindowOpen(_name))
		{
			windowManager.Open(_name, false, false, true);
		}
		selector.SetSelected(_name);
	}
}
