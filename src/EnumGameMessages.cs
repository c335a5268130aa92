/// <summary>
/// Game message kinds, from local plain text to kill, join, team and chat.
/// </summary>
public enum EnumGameMessages
{
	PlainTextLocal,
	EntityWasKilled,
	JoinedGame,
	LeftGame,
	ChangedTeam,
	Chat
}
