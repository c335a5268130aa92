/// <summary>
/// Editing a world: no enemies and no damage, with flying, teleporting and the creative menu.
/// </summary>
public class GameModeEditWorld : GameMode
{
	public override int GetID()
	{
		return (int)EnumGameMode.EditWorld;
	}

	public override object[,] GetSupportedGamePrefsInfo()
	{
		return PrefsInfo();
	}

	public override void Init()
	{
		GameStats.Set(EnumGameStats.IsCreativeMenuEnabled, true);
		GameStats.Set(EnumGameStats.IsFlyingEnabled, true);
		GameStats.Set(EnumGameStats.IsTeleportEnabled, true);
		GameStats.Set(EnumGameStats.IsSpawnEnemies, false);
		GameStats.Set(EnumGameStats.IsPlayerDamageEnabled, false);
	}
}
