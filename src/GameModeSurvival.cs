/*
 * Survival copies the game prefs the players chose into game stats when the game starts on the
 * server. GetSupportedGamePrefsInfo lists the prefs a new survival game offers, with their
 * GamePrefs defaults. Init copies most int prefs into stats by name, then sets the rest that need
 * scaling or come from bools.
 */
using UnityEngine;

/// <summary>
/// Survival: one endless round; the world's rules come from the game prefs the players chose.
/// </summary>
public class GameModeSurvival : GameMode
{
	/// <summary>
	/// Init maps each pref to the EnumGameStats member with the same name through Enum.Parse, which
	/// throws if no such member exists.
	/// </summary>
	private static readonly EnumGamePrefs[] intStats = new EnumGamePrefs[]
	{
		EnumGamePrefs.DropOnDeath, EnumGamePrefs.DropOnQuit, EnumGamePrefs.GameDifficulty, EnumGamePrefs.EnemySenseMemory,
		EnumGamePrefs.EnemySpawnMode, EnumGamePrefs.EnemyDifficulty, EnumGamePrefs.DayLightLength, EnumGamePrefs.LandClaimSize,
		EnumGamePrefs.LandClaimDeadZone, EnumGamePrefs.LandClaimExpiryTime, EnumGamePrefs.LandClaimDecayMode,
		EnumGamePrefs.LandClaimOnlineDurabilityModifier, EnumGamePrefs.LandClaimOfflineDurabilityModifier,
		EnumGamePrefs.AirDropFrequency, EnumGamePrefs.PlayerKillingMode
	};

	public override int GetID()
	{
		return (int)EnumGameMode.Survival;
	}

	public override object[,] GetSupportedGamePrefsInfo()
	{
		// Init doesn't turn ZombiesRun, LootAbundance, LootRespawnDays or the Server prefs into
		// stats.
		return PrefsInfo(EnumGamePrefs.GameDifficulty, EnumGamePrefs.DayNightLength, EnumGamePrefs.DayLightLength, EnumGamePrefs.DropOnDeath,
			EnumGamePrefs.DropOnQuit, EnumGamePrefs.EnemySenseMemory, EnumGamePrefs.EnemySpawnMode, EnumGamePrefs.EnemyDifficulty, EnumGamePrefs.ZombiesRun,
			EnumGamePrefs.BlockDurabilityModifier, EnumGamePrefs.LootAbundance, EnumGamePrefs.LootRespawnDays, EnumGamePrefs.AirDropFrequency,
			EnumGamePrefs.AirDropMarker, EnumGamePrefs.PlayerKillingMode, EnumGamePrefs.LandClaimSize, EnumGamePrefs.LandClaimDeadZone,
			EnumGamePrefs.LandClaimExpiryTime, EnumGamePrefs.LandClaimDecayMode, EnumGamePrefs.LandClaimOnlineDurabilityModifier,
			EnumGamePrefs.LandClaimOfflineDurabilityModifier, EnumGamePrefs.BuildCreate, EnumGamePrefs.ServerMaxPlayerCount,
			EnumGamePrefs.ServerIsPublic, EnumGamePrefs.ServerPassword, EnumGamePrefs.ServerPort);
	}

	public override void Init()
	{
		foreach (EnumGamePrefs pref in intStats)
		{
			GameStats.Set((EnumGameStats)System.Enum.Parse(typeof(EnumGameStats), pref.ToString()), GamePrefs.GetInt(pref));
		}
		GameStats.Set(EnumGameStats.Difficulty, GamePrefs.GetInt(EnumGamePrefs.GameDifficulty));
		GameStats.Set(EnumGameStats.AirDropMarker, GamePrefs.GetBool(EnumGamePrefs.AirDropMarker));
		// The pref is a percentage: 150 becomes a factor of 1.5, because dividing by 100f keeps
		// the fraction.
		GameStats.Set(EnumGameStats.BlockDurabilityModifier, GamePrefs.GetInt(EnumGamePrefs.BlockDurabilityModifier) / 100f);
		// A day is 24000 world time units; DayNightLength gives its length in real minutes.
		GameStats.Set(EnumGameStats.TimeOfDayIncPerSec, Mathf.Max(1, Mathf.RoundToInt(24000f / (GamePrefs.GetInt(EnumGamePrefs.DayNightLength) * 60f))));
		// CreativeMenuEnabled isn't among the offered prefs, so it keeps whatever value GamePrefs
		// already holds.
		GameStats.Set(EnumGameStats.IsCreativeMenuEnabled, GamePrefs.GetBool(EnumGamePrefs.BuildCreate) || GamePrefs.GetBool(EnumGamePrefs.CreativeMenuEnabled));
		GameStats.Set(EnumGameStats.IsSpawnEnemies, true);
	}
}
