/*
 * Handles one icon choice in the waypoint icon sub-menu. The parent list gives it a row index and
 * an icon name when it initializes. Pressing it tells the map window which icon was chosen, then
 * opens the waypoint name editor beside that row with an empty, focused name field. Its own view
 * is the background sprite, which is reset to dark whenever visibility changes or Reset is called.
 */
using System;
using UnityEngine;

public class XUiC_MapSubPopupEntry : XUiController
{
	private int m_idx;

	private string m_sSpriteName;

	public override void Init()
	{
		base.Init();
		OnPress += new XUiEvent_OnPressEventHandler(xuiC_MapSubPopupEntry_OnPress);
		OnVisiblity += new XUiEvent_OnVisibilityChanged(XUiC_MapSubPopupEntry_OnVisiblity);
	}

	private void XUiC_MapSubPopupEntry_OnVisiblity(XUiController _sender, OnVisibilityEventArgs _e)
	{
		changeBackground(false);
	}

	public void SetIndex(int _idx)
	{
		m_idx = _idx;
	}

	public void SetSpriteName(string _s)
	{
		m_sSpriteName = _s;
		// Searches the parent's children, including this entry, for views with the id
		// waypointicon, ignoring case, and sets the icon on every match.
		for (int i = 0; i < Parent.Children.Count; i++)
		{
			XUiView viewComponent = Parent.Children[i].ViewComponent;
			if (viewComponent.ID.ToLower() == "waypointicon")
			{
				((XUiV_Sprite)viewComponent).SpriteName = _s;
			}
		}
	}

	protected override void OnHovered(OnHoverEventArgs _e)
	{
		changeBackground(_e.IsOver);
		if (_e.IsOver)
		{
			Audio.Manager.PlayInsidePlayerHead("Misc/click_generic_2");
		}
	}

	private void xuiC_MapSubPopupEntry_OnPress(XUiController _sender, EventArgs _e)
	{
		changeBackground(true);
        ((XUiC_MapArea)XUi.Instance.GetWindow("windowMap").Controller).OnWaypointEntryChosen(m_sSpriteName);
		XUiV_Window xuiWindow = XUi.Instance.GetWindow("windowWaypointEditor");
		XUiV_Window xuiWindow2 = XUi.Instance.GetWindow("windowMapSubPopupList");
		// Places the editor 43 pixels right and 43 pixels down for each row; row 2 gives the
		// offset (43, -86).
		xuiWindow.Position = xuiWindow2.Position + new Vector2i(43, m_idx * -43);
		xuiWindow.IsVisible = true;
		XUiC_TextInput xUiC_TextInput = (XUiC_TextInput)xuiWindow.Controller.GetChildById("waypointName");
		if (xUiC_TextInput != null)
		{
			// Clears any earlier name and gives the field focus, so the player can type straight
			// away.
			xUiC_TextInput.Text = string.Empty;
			xUiC_TextInput.SetSelected();
		}
	}

	private void changeBackground(bool _bSelected)
	{
		XUiV_Sprite xUiV_Sprite = (XUiV_Sprite)viewComponent;
		if (xUiV_Sprite != null)
		{
			xUiV_Sprite.Color = (_bSelected ? new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue) : new Color32(64, 64, 64, byte.MaxValue));
			xUiV_Sprite.SpriteName = (_bSelected ? "ui_game_symbol_marker" : "menu_empty3px");
		}
	}

	public void Reset()
	{
		changeBackground(false);
	}
}
