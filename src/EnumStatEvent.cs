/// <summary>
/// Events reported for stats tracking: the start, pause, resume and end of a player session,
/// multiplayer round start and end, and progress, kill and lifetime milestones.
/// </summary>
public enum EnumStatEvent
{
	PlayerSessionStart,
	PlayerSessionPause,
	PlayerSessionResume,
	PlayerSessionEnd,
	MultiplayerRoundStart,
	MultiplayerRoundEnd,
	GameProgress,
	ZombieKilled,
	PlayerKilled,
	LongestLifeLived,
	DayPlaying
}
