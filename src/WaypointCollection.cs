using System.Collections.Generic;

/// <summary>
/// The waypoints a player set on its map.
/// </summary>
public class WaypointCollection
{
	public List<Waypoint> List = new List<Waypoint>();
}
