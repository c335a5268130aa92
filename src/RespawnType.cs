/// <summary>
/// Why a player is (re)spawned; Teleport moves a living player.
/// </summary>
public enum RespawnType
{
	Teleport
}
