/// <summary>
/// What the director knows of one player: how hidden it is this tick and why, and what the player
/// was last told.
/// </summary>
public class AIDirectorPlayerState
{
	public EntityPlayer Player;

	public AIDirector.StealthState StealthState = AIDirector.StealthState.Hidden;

	public AIDirector.StealthReason StealthReason;

	public AIDirector.StealthState SentState = AIDirector.StealthState.None;

	public AIDirector.StealthReason SentReason;

	public AIDirectorPlayerState(EntityPlayer _player)
	{
		Player = _player;
	}
}
