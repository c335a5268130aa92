/*
 * Holds the connected clients in a list and answers lookups by entity id, player id, network
 * player, Steam id or connection id. Add only appends to the list. Each lookup checks its
 * dictionary first and, on a miss, scans the list and caches the first match, so the caches fill
 * lazily. Misses are not cached, so an unknown key scans the whole list every time.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class ClientInfoCollection
{
	/// <summary>
	/// The full set of clients; the dictionaries below hold only cached entries for members of it.
	/// </summary>
	private List<ClientInfo> list = new List<ClientInfo>();

	private Dictionary<int, ClientInfo> entityIdDict = new Dictionary<int, ClientInfo>();

	private Dictionary<string, ClientInfo> playerIdDict = new Dictionary<string, ClientInfo>();

	private Dictionary<NetworkPlayer, ClientInfo> networkPlayerDict = new Dictionary<NetworkPlayer, ClientInfo>();

	private Dictionary<CSteamID, ClientInfo> steamIdDict = new Dictionary<CSteamID, ClientInfo>();

	private Dictionary<int, ClientInfo> connectionIdDict = new Dictionary<int, ClientInfo>();

	public void Add(ClientInfo _cInfo)
	{
		this.list.Add(_cInfo);
	}

	public void Clear()
	{
		// The list and every cache are emptied together, so no lookup can return a client that is
		// no longer listed.
		this.list.Clear();
		this.entityIdDict.Clear();
		this.playerIdDict.Clear();
		this.networkPlayerDict.Clear();
		this.steamIdDict.Clear();
		this.connectionIdDict.Clear();
	}

	public bool Contains(ClientInfo _cInfo)
	{
		return this.list.Contains(_cInfo);
	}

	public void Remove(ClientInfo _cInfo)
	{
		// Cache entries are removed under the client's current field values; a null player id,
		// CSteamID.Nil and a negative connection id are treated as never cached.
		this.list.Remove(_cInfo);
		this.entityIdDict.Remove(_cInfo.entityId);
		if (_cInfo.playerId != null)
		{
			this.playerIdDict.Remove(_cInfo.playerId);
		}
		this.networkPlayerDict.Remove(_cInfo.networkPlayer);
		if (_cInfo.steamId != CSteamID.Nil)
		{
			this.steamIdDict.Remove(_cInfo.steamId);
		}
		if (_cInfo.unetConnectionId >= 0)
		{
			this.connectionIdDict.Remove(_cInfo.unetConnectionId);
		}
	}

	/// <summary>
	/// Returns the live internal list, not a copy; removing a client through it leaves that
	/// client's cache entries in place.
	/// </summary>
	public List<ClientInfo> List
	{
		get
		{
			return this.list;
		}
	}

	public int Count
	{
		get
		{
			return this.list.Count;
		}
	}

	public ClientInfo ByEntityId(int _entityId)
	{
		if (this.entityIdDict.ContainsKey(_entityId))
		{
			return this.entityIdDict[_entityId];
		}
		// Only the first client in list order with this entity id is cached and returned.
		using (List<ClientInfo>.Enumerator enumerator = this.list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ClientInfo item = enumerator.Current;
				if (item.entityId == _entityId)
				{
					this.entityIdDict.Add(_entityId, item);
					return item;
				}
			}
		}
		return null;
	}

	public ClientInfo ByPlayerId(string _playerId)
	{
		// A null _playerId makes the dictionary's ContainsKey throw ArgumentNullException.
		if (this.playerIdDict.ContainsKey(_playerId))
		{
			return this.playerIdDict[_playerId];
		}
		using (List<ClientInfo>.Enumerator enumerator = this.list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ClientInfo item = enumerator.Current;
				if (item.playerId == _playerId)
				{
					this.playerIdDict.Add(_playerId, item);
					return item;
				}
			}
		}
		return null;
	}

	public ClientInfo ByNetworkPlayer(NetworkPlayer _netPlayer)
	{
		if (this.networkPlayerDict.ContainsKey(_netPlayer))
		{
			return this.networkPlayerDict[_netPlayer];
		}
		using (List<ClientInfo>.Enumerator enumerator = this.list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ClientInfo item = enumerator.Current;
				if (item.networkPlayer == _netPlayer)
				{
					this.networkPlayerDict.Add(_netPlayer, item);
					return item;
				}
			}
		}
		return null;
	}

	public ClientInfo BySteamId(CSteamID _steamId)
	{
		if (this.steamIdDict.ContainsKey(_steamId))
		{
			return this.steamIdDict[_steamId];
		}
		using (List<ClientInfo>.Enumerator enumerator = this.list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ClientInfo item = enumerator.Current;
				if (item.steamId == _steamId)
				{
					this.steamIdDict.Add(_steamId, item);
					return item;
				}
			}
		}
		return null;
	}

	public ClientInfo ByUnetConnectionId(int _connectionId)
	{
		if (this.connectionIdDict.ContainsKey(_connectionId))
		{
			return this.connectionIdDict[_connectionId];
		}
		using (List<ClientInfo>.Enumerator enumerator = this.list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ClientInfo item = enumerator.Current;
				if (item.unetConnectionId == _connectionId)
				{
					this.connectionIdDict.Add(_connectionId, item);
					return item;
				}
			}
		}
		return null;
	}
}
