/*
 * A waypoint on the map, with the waypoint's name and icon.
 */
using UnityEngine;

public class MapObjectWaypoint : MapObject
{
	public Waypoint waypoint;

	public MapObjectWaypoint(int _key, Waypoint _waypoint) : base(EnumMapObjectType.MapMarker, _waypoint.pos.ToVector3(), _key, null, true)
	{
		this.waypoint = _waypoint;
	}

	public override string GetName()
	{
		return this.waypoint.name;
	}

	public override string GetMapIcon()
	{
		return this.waypoint.icon;
	}

	public override bool IsOnCompass()
	{
		return this.waypoint.bTracked;
	}
}
