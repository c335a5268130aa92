using System.Collections.Generic;

/// <summary>
/// What the game keeps of a player beyond a session: its player id, its entity id while it plays,
/// and the players it calls friends (ACL, null while it has none). Handlers hear of its events
/// (invites, friends accepted or removed, login, disconnect).
/// </summary>
public class PersistentPlayerData
{
	public delegate void PlayerEventHandler(PersistentPlayerData _ppData, PersistentPlayerData _otherPlayer, EnumPersistentPlayerDataReason _reason);

	public string PlayerId;

	public int EntityId = -1;

	public List<string> ACL;

	private event PlayerEventHandler playerEvents;

	public PersistentPlayerData(string _playerId)
	{
		PlayerId = _playerId;
	}

	public void AddPlayerToACL(string _playerId)
	{
		if (ACL == null)
		{
			ACL = new List<string>();
		}
		if (!ACL.Contains(_playerId))
		{
			ACL.Add(_playerId);
		}
	}

	public void RemovePlayerFromACL(string _playerId)
	{
		if (ACL != null && ACL.Remove(_playerId) && ACL.Count == 0)
		{
			ACL = null;
		}
	}

	public void AddPlayerEventHandler(PlayerEventHandler _handler)
	{
		playerEvents += _handler;
	}

	/// <summary>
	/// Tells the handlers that _otherPlayer did _reason to this player.
	/// </summary>
	public void Dispatch(PersistentPlayerData _otherPlayer, EnumPersistentPlayerDataReason _reason)
	{
		if (playerEvents != null)
		{
			playerEvents(this, _otherPlayer, _reason);
		}
	}
}
