/// <summary>
/// A place a player marked on the map, with its name, icon and whether the compass tracks it.
/// </summary>
public class Waypoint
{
	public Vector3i pos;

	public string name;

	public string icon;

	public bool bTracked;
}
