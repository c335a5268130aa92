/// <summary>
/// Groups of HUD stats: the player's own stats at 0 and the vehicle's stats at 1.
/// </summary>
public enum HUDStatGroups
{
	Player,
	Vehicle
}
