using System;
using System.Collections.Generic;

/// <summary>
/// The server browser: finds servers through the lobby lists (internet and friends), adds the
/// favourites and the history it keeps, and answers detail requests for a server.
/// </summary>
public class MasterserverClient
{
	public event GameServerDetailsCallback GameServerDetailsEvent;

	private readonly List<ServerListsInterface> lists = new List<ServerListsInterface>();

	private readonly List<GameServerInfo> favorites = new List<GameServerInfo>();

	private GameServerFoundCallback serverFound;

	private GameServerDetailsCallback details;

	public bool IsRefreshing { get; private set; }

	public void RegisterGameServerCallbacks(GameServerFoundCallback _serverFound, GameServerDetailsCallback _details)
	{
		if (lists.Count == 0)
		{
			lists.Add(new LobbyListInternet());
			lists.Add(new LobbyListFriends());
			foreach (ServerListsInterface list in lists)
			{
				list.InitCallbacks(GameManager.IsDedicatedServer);
			}
		}
		serverFound = _serverFound;
		details = _details;
		foreach (ServerListsInterface list in lists)
		{
			list.RegisterGameServerFoundCallback(_serverFound);
		}
	}

	public void RefreshList()
	{
		IsRefreshing = true;
		foreach (ServerListsInterface list in lists)
		{
			list.RefreshList();
		}
		if (serverFound != null)
		{
			foreach (GameServerInfo info in favorites)
			{
				serverFound(info, info.IsFavorite ? ServerListSource.Favorites : ServerListSource.History);
			}
		}
	}

	public void StopRefreshing()
	{
		IsRefreshing = false;
		foreach (ServerListsInterface list in lists)
		{
			list.StopRefreshing();
		}
	}

	public void Disconnect()
	{
		IsRefreshing = false;
		foreach (ServerListsInterface list in lists)
		{
			list.Disconnect();
		}
		serverFound = null;
	}

	// _history: the server was played on (kept with the time), else it is made a favourite.
	public void AddFavorite(GameServerInfo _info, bool _history)
	{
		if (_history)
		{
			_info.LastPlayedLinux = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
		else
		{
			_info.IsFavorite = true;
		}
		if (!favorites.Contains(_info))
		{
			favorites.Add(_info);
		}
	}

	public void RemoveFavorite(GameServerInfo _info, bool _history)
	{
		if (_history)
		{
			_info.LastPlayedLinux = 0;
		}
		else
		{
			_info.IsFavorite = false;
		}
		if (!_info.IsFavoriteHistory)
		{
			favorites.Remove(_info);
		}
	}

	// A server's details come from Steam's server queries, which are not available here.
	public void GetGameServerInfo(GameServerInfo _info)
	{
		_info.IsNoResponse = true;
		if (details != null)
		{
			details(_info, false);
		}
		if (GameServerDetailsEvent != null)
		{
			GameServerDetailsEvent(_info, false);
		}
	}

	public void RequestRulesTCP(GameServerInfo _info, Action<bool, string, GameServerInfo> _callback)
	{
		_callback(false, "server rules query not available", _info);
	}
}
