/// <summary>
/// Atlas sprite names shared by several windows.
/// </summary>
public static class SpriteCollections
{
	public const string HazardImage = "ui_game_symbol_hazard";
}
