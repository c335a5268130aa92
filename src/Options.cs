/*
 * Fixed choices of the map: the sprites its sound and smell blips are drawn with.
 */
public static class Options
{
	public const string MapSoundBlipName = "ui_game_symbol_noise";

	public const string MapSmellBlipName = "ui_game_symbol_smell";
}
