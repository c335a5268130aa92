/*
 * The player's waypoints beside the map: the rows (XUiC_MapWaypointListEntry) next to this list
 * show them, a row press selects one, and the "btnRemove" button takes the selected waypoint off
 * the player's list and off the map.
 */
using UnityEngine;

public class XUiC_MapWaypointList : XUiController
{
	public Waypoint SelectedWaypoint;

	public XUiC_MapWaypointListEntry SelectedWaypointEntry;

	private XUiC_MapWaypointListEntry[] rows;

	public override void Init()
	{
		base.Init();
		rows = parent.GetChildrenByType<XUiC_MapWaypointListEntry>();
		XUiController removeButton = parent.GetChildById("btnRemove");
		removeButton.OnPress += delegate
		{
			RemoveSelectedWaypoint();
		};
	}

	public override void OnOpen()
	{
		base.OnOpen();
		UpdateWaypointsList(SelectedWaypoint);
	}

	/// <summary>
	/// Shows the player's waypoints in the rows and selects the given one (none for null).
	/// </summary>
	public void UpdateWaypointsList(Waypoint _selected)
	{
		EntityPlayer player = XUiM_Player.GetPlayer();
		for (int i = 0; i < rows.Length; i++)
		{
			XUiC_MapWaypointListEntry row = rows[i];
			Waypoint waypoint = (i < player.Waypoints.List.Count) ? player.Waypoints.List[i] : null;
			row.Index = i;
			row.Waypoint = waypoint;
			row.Name.Text = (waypoint == null) ? string.Empty : waypoint.name;
			row.Sprite.SpriteName = (waypoint == null) ? string.Empty : waypoint.icon;
			row.Distance.Text = (waypoint == null) ? string.Empty : string.Format("{0:0}m", (player.GetPosition() - waypoint.pos.ToVector3()).magnitude);
			row.Selected = waypoint != null && waypoint == _selected;
		}
		SelectedWaypoint = _selected;
		SelectedWaypointEntry = null;
		for (int i = 0; i < rows.Length; i++)
		{
			if (rows[i].Selected)
			{
				SelectedWaypointEntry = rows[i];
			}
		}
	}

	public void SelectWaypoint(Waypoint _waypoint)
	{
		UpdateWaypointsList(_waypoint);
	}

	public void RemoveSelectedWaypoint()
	{
		if (SelectedWaypoint == null)
		{
			return;
		}
		XUiM_Player.GetPlayer().Waypoints.List.Remove(SelectedWaypoint);
		foreach (MapObject mapObject in GameManager.Instance.World.objectsOnMap.GetList(EnumMapObjectType.MapMarker).ToArray())
		{
			if (mapObject is MapObjectWaypoint && ((MapObjectWaypoint)mapObject).waypoint == SelectedWaypoint)
			{
				GameManager.Instance.World.objectsOnMap.Remove(EnumMapObjectType.MapMarker, mapObject.key);
			}
		}
		UpdateWaypointsList(null);
	}
}
