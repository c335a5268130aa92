/// <summary>
/// Keys for the integer fields of a server's game info, from Port at 0 to MaxSpawnedAnimals at 27.
/// Each key's number is its position in the list, so reordering the entries changes which field a
/// stored number refers to.
/// </summary>
public enum GameInfoInt
{
	Port,
	CurrentPlayers,
	MaxPlayers,
	GameDifficulty,
	DayNightLength,
	ZombiesRun,
	DayCount,
	Ping,
	DropOnDeath,
	DropOnQuit,
	EnemySenseMemory,
	EnemySpawnMode,
	EnemyDifficulty,
	PlayerKillingMode,
	CurrentServerTime,
	DayLightLength,
	BlockDurabilityModifier,
	AirDropFrequency,
	LootAbundance,
	LootRespawnDays,
	MaxSpawnedZombies,
	LandClaimSize,
	LandClaimDeadZone,
	LandClaimExpiryTime,
	LandClaimDecayMode,
	LandClaimOnlineDurabilityModifier,
	LandClaimOfflineDurabilityModifier,
	MaxSpawnedAnimals
}
