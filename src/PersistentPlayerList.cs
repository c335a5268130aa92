/*
 * Looks up a player's persistent data either by player id, through the dictionary, or by entity
 * id, through a scan.
 */
using System.Collections.Generic;

/// <summary>
/// The persistent data of all players of the game, by player id.
/// </summary>
public class PersistentPlayerList
{
	public Dictionary<string, PersistentPlayerData> Players = new Dictionary<string, PersistentPlayerData>();

	private event PersistentPlayerData.PlayerEventHandler listEvents;

	public PersistentPlayerData GetPlayerData(string _playerId)
	{
		PersistentPlayerData data;
		// Dictionary.TryGetValue throws on a null key, so a null id is answered with null first.
		if (_playerId == null || !Players.TryGetValue(_playerId, out data))
		{
			return null;
		}
		return data;
	}

	public PersistentPlayerData GetPlayerDataFromEntityID(int _entityId)
	{
		// A linear scan that returns the first match; players whose EntityId is still the default
		// -1 all match a search for -1.
		foreach (PersistentPlayerData data in Players.Values)
		{
			if (data.EntityId == _entityId)
			{
				return data;
			}
		}
		return null;
	}

	public void AddPlayerEventHandler(PersistentPlayerData.PlayerEventHandler _handler)
	{
		listEvents += _handler;
	}
}
