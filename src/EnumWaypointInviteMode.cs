/// <summary>
/// Who a waypoint invite is sent to: Friends is 0, Everyone is 1.
/// </summary>
public enum EnumWaypointInviteMode
{
	Friends,
	Everyone
}
