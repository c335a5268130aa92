/// <summary>
/// Game difficulty as the GameDifficulty pref holds it.
/// </summary>
public enum EnumGameDifficulty
{
	Normal = 2
}
