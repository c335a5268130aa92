/*
 * Manages one row in the player's own waypoint list. It works like an invite row, but selecting it
 * only changes its look and the list's selection, with no map marker. The tracking icon follows
 * the waypoint's bTracked flag when the row opens and again whenever the background is redrawn.
 */
using System;
using UnityEngine;

public class XUiC_MapWaypointListEntry : XUiController
{
	public int Index;
	public XUiV_Sprite Background;
	public XUiV_Sprite Sprite;
	public XUiV_Label Name;
	public XUiV_Label Distance;
	public XUiV_Sprite Tracking;

	public Waypoint Waypoint;

	private bool bSelected;

	private XUiC_MapWaypointList waypointList;

	public bool Selected
	{
		get
		{
			return bSelected;
		}
		set
		{
			// Stores the flag and repaints; setting the same value twice has no other effect.
			bSelected = value;
			setBackground(false);
		}
	}

	public override void Init()
	{
		base.Init();
		waypointList = (XUiC_MapWaypointList)Parent.GetChildById("waypoints");
		Background = (XUiV_Sprite)GetChildById("background").ViewComponent;
		Sprite = (XUiV_Sprite)GetChildById("waypointicon").ViewComponent;
		Tracking = (XUiV_Sprite)GetChildById("tracking").ViewComponent;
		Name = (XUiV_Label)GetChildById("waypointname").ViewComponent;
		Distance = (XUiV_Label)GetChildById("distance").ViewComponent;
		Background.Controller.OnHover += new XUiEvent_OnHoverEventHandler(OnBackgroundHover);
		Background.Controller.OnPress += new XUiEvent_OnPressEventHandler(OnBackgroundPress);
	}

	private void OnBackgroundHover(XUiController _sender, OnHoverEventArgs _e)
	{
		setBackground(Waypoint != null && _e.IsOver);
		// The click sound plays only when the pointer enters a row that has a waypoint.
		if (_e.IsOver && Waypoint != null)
		{
			Audio.Manager.PlayInsidePlayerHead("Misc/click_generic_2");
		}
	}

	private void OnBackgroundPress(XUiController _sender, EventArgs _e)
	{
		if (Waypoint == null)
		{
			Selected = false;
			return;
		}
		// Deselects every sibling row first, so only one waypoint row is selected.
		for (int i = 0; i < Parent.Children.Count; i++)
		{
			XUiController xUiController = Parent.Children[i];
			if (xUiController is XUiC_MapWaypointListEntry)
			{
				XUiC_MapWaypointListEntry xUiC_MapWaypointListEntry = (XUiC_MapWaypointListEntry)Parent.Children[i];
				xUiC_MapWaypointListEntry.Selected = false;
			}
		}
		// Passes the waypoint and this row to the list, which then holds the current selection.
		waypointList.SelectedWaypoint = Waypoint;
		waypointList.SelectedWaypointEntry = this;
		Selected = true;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		// Empty rows and untracked waypoints hide the tracking icon.
		Tracking.IsVisible = Waypoint != null && Waypoint.bTracked;
	}

	private void setBackground(bool hover)
	{
		if (Background != null)
		{
			if (bSelected)
			{
				Background.Color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
				Background.SpriteName = "ui_game_symbol_marker";
			}
			else if (hover)
			{
				Background.Color = new Color32(96, 96, 96, byte.MaxValue);
				Background.SpriteName = "menu_empty3px";
			}
			else
			{
				Background.Color = new Color32(64, 64, 64, byte.MaxValue);
				Background.SpriteName = "menu_empty3px";
			}
		}
		// This runs even when Background is null, so Tracking must already be set, which Init
		// does.
		Tracking.IsVisible = Waypoint != null && Waypoint.bTracked;
	}
}
