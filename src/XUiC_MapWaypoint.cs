/// <summary>
/// Controller that, on init, finds its sibling waypoints list by the id "waypoints" and keeps it in
/// a field.
/// </summary>
public class XUiC_MapWaypoint : XUiController
{
	private new XUiC_MapWaypointList parent;

	public override void Init()
	{
		base.Init();
		parent = (XUiC_MapWaypointList)Parent.GetChildById("waypoints");
	}
}
