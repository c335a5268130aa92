/// <summary>
/// The waypoints other players shared; the invite rows next to this list report the chosen one.
/// </summary>
public class XUiC_MapInvitesList : XUiController
{
	public Waypoint SelectedInvite;

	public XUiC_MapInvitesListEntry SelectedInviteEntry;
}
