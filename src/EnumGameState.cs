/// <summary>
/// Lists the game's lifecycle states: Off is -1, and the rest count up from 0, so Loading is 0,
/// Running is 1 and Over is 2.
/// </summary>
public enum EnumGameState
{
	Off = -1,
	Loading,
	Running,
	Over
}
