/// <summary>
/// Lists the game's lifecycle states as the GameState stat holds them: NotStarted is 0, Menu is 1
/// and Game is 2.
/// </summary>
public enum EnumGameState
{
	NotStarted,
	Menu,
	Game
}
