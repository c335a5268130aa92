/*
 * Polls for internet lobbies whose "cv" data equals the compatibility version, reports each one
 * through the registered callback, and schedules the next poll three seconds later. The CallResult
 * ties each RequestLobbyList call to RequestLobbies_CallResult. Cancelling it in StopRefreshing,
 * Disconnect or on quit drops the pending reply, which also ends the cycle, since only that
 * handler schedules the next poll.
 */
using System.Collections;
using Steamworks;
using UnityEngine;


public class LobbyListInternet : ServerListsInterface
{
	private GameServerFoundCallback m_serverFound;
	private CallResult<LobbyMatchList_t> LobbyMatchListCallback;
	private Coroutine m_refreshCoroutine;

	public LobbyListInternet()
	{
		if (!GameManager.IsDedicatedServer)
		{
			SingletonMonoBehaviour<Steam>.Instance.ApplicationQuitEv += OnApplicationQuit;
		}
	}

	public void InitCallbacks(bool _dedicated)
	{
		if (LobbyMatchListCallback == null && !_dedicated)
		{
			LobbyMatchListCallback = CallResult<LobbyMatchList_t>.Create(RequestLobbies_CallResult);
		}
	}

	public void Disconnect()
	{
		if (LobbyMatchListCallback != null && LobbyMatchListCallback.IsActive())
		{
			LobbyMatchListCallback.Cancel();
		}
		m_serverFound = null;
	}

	public void StopRefreshing()
	{
		if (m_refreshCoroutine != null)
		{
			SingletonMonoBehaviour<Steam>.Instance.StopCoroutine(m_refreshCoroutine);
			m_refreshCoroutine = null;
		}
		if (LobbyMatchListCallback != null && LobbyMatchListCallback.IsActive())
		{
			LobbyMatchListCallback.Cancel();
		}
	}

	public void RegisterGameServerFoundCallback(GameServerFoundCallback _serverFound)
	{
		m_serverFound = _serverFound;
	}

	protected void OnApplicationQuit()
	{
		if (LobbyMatchListCallback != null && LobbyMatchListCallback.IsActive())
		{
			LobbyMatchListCallback.Cancel();
		}
	}

	public void RefreshList()
	{
		if (m_serverFound != null)
		{
			// Steam applies lobby filters only to the next RequestLobbyList, so the filter is
			// added before every request.
			SteamMatchmaking.AddRequestLobbyListStringFilter("cv", Constants.cCompatibilityVersion, ELobbyComparison.k_ELobbyComparisonEqual);
			SteamAPICall_t hAPICall = SteamMatchmaking.RequestLobbyList();
			// InitCallbacks(false) must run first; otherwise this field is null.
			LobbyMatchListCallback.Set(hAPICall);
		}
	}

	protected void RequestLobbies_CallResult(LobbyMatchList_t val, bool ioFailure)
	{
		if (ioFailure)
		{
			Log.Out("Error requesting Lobbies");
		}
		else
		{
			// The count is compared as an unsigned value.
			for (int i = 0; (long)i < (long)(ulong)val.m_nLobbiesMatching; i++)
			{
				CSteamID lobbyByIndex = SteamMatchmaking.GetLobbyByIndex(i);
				var serverInfo = new GameServerInfo();
				serverInfo.IsLobby = true;
				int lobbyDataCount = SteamMatchmaking.GetLobbyDataCount(lobbyByIndex);
				for (int j = 0; j < lobbyDataCount; j++)
				{
					const int keyBufferSize = 100;
					const int valueBufferSize = 200;
					if (SteamMatchmaking.GetLobbyDataByIndex(lobbyByIndex, j, out var key, keyBufferSize, out var value, valueBufferSize))
					{
						serverInfo.Parse(key, value);
					}
				}
				// The callback is checked on each lobby, because it can be cleared while results
				// are still being handled.
				if (m_serverFound != null)
				{
					m_serverFound(serverInfo, ServerListSource.Internet);
				}
			}
		}
		// The next poll is scheduled even after an I/O failure, so polling continues.
		m_refreshCoroutine = SingletonMonoBehaviour<Steam>.Instance.StartCoroutine(StartRefresh());
	}

	protected IEnumerator StartRefresh()
	{
		yield return new WaitForSeconds(3f);
		RefreshList();
	}
}
