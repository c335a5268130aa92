/*
 * Manages one row in the shared waypoint invites list. Hovering highlights the row. Pressing it
 * makes it the only selected row among its siblings and passes its waypoint to the invites list.
 * Selecting the row also adds a map marker for its waypoint to the world map, and deselecting
 * removes it. The marker is keyed by GetObjectIndex, so Index must not change between selecting
 * and deselecting. setBackground reads bSelected before hover, so a selected row keeps its
 * selected look while the pointer is over it.
 */
using UnityEngine;

public class XUiC_MapInvitesListEntry : XUiController
{
	public int Index;
	public XUiV_Sprite Background;
	public XUiV_Sprite Sprite;
	public XUiV_Label Name;
	public XUiV_Label Distance;

	public Waypoint Waypoint;

	private bool bSelected;

	private XUiC_MapInvitesList mapInvitesList;

	/// <summary>
	/// Gives each row its own map marker key by counting down from int.MaxValue: Index 0 gives
	/// 2147483647 and Index 3 gives 2147483644.
	/// </summary>
	private int GetObjectIndex()
	{
		return int.MaxValue - Index;
	}

	public bool Selected
	{
		get
		{
			return bSelected;
		}
		set
		{
			// Only a change from true to false removes the marker, and only a change from false to
			// true adds one, so setting the same value twice neither adds a second marker nor
			// removes one twice.
			if (bSelected)
			{
				if (!value)
				{
					GameManager.Instance.World.objectsOnMap.Remove(EnumMapObjectType.MapMarker, GetObjectIndex());
				}
			}
			if (!bSelected && value)
			{
				MapObjectWaypoint newObject = new MapObjectWaypoint(GetObjectIndex(), Waypoint);
				GameManager.Instance.World.objectsOnMap.Add(newObject);
			}
			// The flag is stored only after the checks above, because they compare the new value
			// with the old one.
			bSelected = value;
			setBackground(false);
		}
	}

	public override void Init()
	{
		base.Init();
		// The invites list is a sibling, found by the id "invites" on this row's parent.
		mapInvitesList = (XUiC_MapInvitesList)Parent.GetChildById("invites");
		Background = (XUiV_Sprite)GetChildById("background").ViewComponent;
		Sprite = (XUiV_Sprite)GetChildById("waypointicon").ViewComponent;
		Name = (XUiV_Label)GetChildById("waypointname").ViewComponent;
		Distance = (XUiV_Label)GetChildById("distance").ViewComponent;
		Background.Controller.OnHover += new XUiEvent_OnHoverEventHandler(OnBackgroundHover);
		Background.Controller.OnPress += new XUiEvent_OnPressEventHandler(OnBackgroundPress);
	}

	private void OnBackgroundHover(XUiController _sender, OnHoverEventArgs _e)
	{
		setBackground(Waypoint != null && _e.IsOver);
	}

	private void OnBackgroundPress(XUiController _sender, System.EventArgs _e)
	{
		if (Waypoint == null)
		{
			// A row with no waypoint is an empty slot and can never be selected.
			Selected = false;
			return;
		}
		// Deselects every sibling row first, which also removes their markers, so only one invite
		// is selected and shown on the map.
		for (int i = 0; i < Parent.Children.Count; i++)
		{
			XUiController xUiController = Parent.Children[i];
			if (xUiController is XUiC_MapInvitesListEntry)
			{
				XUiC_MapInvitesListEntry xUiC_MapInvitesListEntry = (XUiC_MapInvitesListEntry)Parent.Children[i];
				xUiC_MapInvitesListEntry.Selected = false;
			}
		}
		mapInvitesList.SelectedInvite = Waypoint;
		mapInvitesList.SelectedInviteEntry = this;
		Selected = true;
	}

	/// <summary>
	/// Selected wins over hover, and hover wins over the plain dark-grey look.
	/// </summary>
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
	}
}
