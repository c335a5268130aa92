/// <summary>
/// Where the game keeps what its users change: folders below the game folder and file names in them.
/// </summary>
public static class ModPaths
{
	public const string USER_PATH_MODS = "Mods";

	public const string FILE_RECIPES = "/recipes.xml";
}
