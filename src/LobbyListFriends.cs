/*
 * Walks the friend list one friend at a time. For each friend who is in a lobby, it requests that
 * lobby's data and reports it as a GameServerInfo through the registered callback. After the last
 * friend, it waits two seconds and starts over. refreshFriendListIndex is a cursor shared by
 * refreshNext and the asynchronous Lobby_DataUpdate; a value of -1 stops replies from moving the
 * walk forward.
 */
using System.Collections;
using Steamworks;
using UnityEngine;


public class LobbyListFriends : ServerListsInterface
{
	private GameServerFoundCallback m_serverFound;

	private Callback<LobbyDataUpdate_t> lobbyDataUpdatedResult;

	private int refreshFriendListIndex;

	public LobbyListFriends()
	{
		if (!GameManager.IsDedicatedServer)
		{
			SingletonMonoBehaviour<Steam>.Instance.ApplicationQuitEv += OnApplicationQuit;
		}
	}

	public void InitCallbacks(bool _dedicated)
	{
		if (lobbyDataUpdatedResult == null && !_dedicated)
		{
			// The callback is created only on clients, and only once.
			lobbyDataUpdatedResult = Callback<LobbyDataUpdate_t>.Create(Lobby_DataUpdate);
		}
	}

	public void Disconnect()
	{
		// Clearing the callback also makes a pending StartRefresh do nothing, because RefreshList
		// needs it.
		m_serverFound = null;
		refreshFriendListIndex = -1;
	}

	public void StopRefreshing()
	{
		refreshFriendListIndex = -1;
	}

	public void RegisterGameServerFoundCallback(GameServerFoundCallback _serverFound)
	{
		m_serverFound = _serverFound;
	}

	protected void OnApplicationQuit()
	{
		m_serverFound = null;
		refreshFriendListIndex = -1;
	}

	public void RefreshList()
	{
		if (m_serverFound != null)
		{
			refreshFriendListIndex = 0;
			refreshNext();
		}
	}

	protected IEnumerator StartRefresh()
	{
		yield return new WaitForSeconds(2f);
		if (refreshFriendListIndex >= 0)
		{
			RefreshList();
		}
	}

	protected void Lobby_DataUpdate(LobbyDataUpdate_t val)
	{
		CSteamID steamIDLobby = new CSteamID(val.m_ulSteamIDLobby);
		if (val.m_bSuccess != 0)
		{
			var serverInfo = new GameServerInfo();
			serverInfo.IsLobby = true;
			int lobbyDataCount = SteamMatchmaking.GetLobbyDataCount(steamIDLobby);
			for (int i = 0; i < lobbyDataCount; i++)
			{
				const int keyBufferSize = 100;
				const int valueBufferSize = 200;
				// Keys are read into a 100-character buffer and values into a 200-character
				// buffer; each pair that is read is passed to Parse.
				if (SteamMatchmaking.GetLobbyDataByIndex(steamIDLobby, i, out var key, keyBufferSize, out var value, valueBufferSize))
				{
					serverInfo.Parse(key, value);
				}
			}
			// Setting this after the loop leaves it true whatever Parse did.
			serverInfo.IsFriends = true;
			if (m_serverFound != null)
			{
				m_serverFound(serverInfo, ServerListSource.Friends);
			}
		}
		// The walk advances only when a reply arrives, so at most one lobby request is
		// outstanding.
		if (refreshFriendListIndex >= 0)
		{
			refreshFriendListIndex++;
			refreshNext();
		}
	}

	private void refreshNext()
	{
		// The friend count is read again at each step.
		if (refreshFriendListIndex < SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagAll))
		{
			CSteamID friendByIndex = SteamFriends.GetFriendByIndex(refreshFriendListIndex, EFriendFlags.k_EFriendFlagAll);
			if (SteamFriends.GetFriendGamePlayed(friendByIndex, out var pFriendGameInfo) && pFriendGameInfo.m_steamIDLobby != CSteamID.Nil)
			{
				CSteamID steamIDLobby = pFriendGameInfo.m_steamIDLobby;
				bool requested = SteamMatchmaking.RequestLobbyData(steamIDLobby);
				if (!requested)
				{
					refreshFriendListIndex++;
					refreshNext();
				}
			}
			else
			{
				// Friends who are not in a lobby are skipped by recursion, which can go as deep as
				// the friend count.
				refreshFriendListIndex++;
				refreshNext();
			}
		}
		else
		{
			// The coroutine runs on the Steam singleton, because this class is not a
			// MonoBehaviour.
			Coroutine coroutine = SingletonMonoBehaviour<Steam>.Instance.StartCoroutine(StartRefresh());
		}
	}
}
