/// <summary>
/// Controller that, on init, finds its sibling waypoints list by the id "waypoints" and keeps it in
/// a field.
/// </summary>
public class XUiC_MapWaypoint : XUiController
{
	private XUiC_MapWaypointList waypointList;

	public override void Init()
	{
		base.Init();
		waypointList = (XUiC_MapWaypointList)Parent.GetChildById("waypoints");
	}
}
