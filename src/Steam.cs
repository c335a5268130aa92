using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// The game's link to Steam and the engine: whether the Steam API runs, the network of this
/// process (Network), sign-in (User), server lists (Masterserver), and the engine's frame and
/// connection messages handed on as events.
/// </summary>
public class Steam : SingletonMonoBehaviour<Steam>
{
	public enum EInitResult
	{
		Ok,
		OFFLINE
	}

	public delegate void UpdateDelegate();

	public delegate void ConnectedToServerDelegate();

	public delegate void DisconnectedFromServerDelegate(NetworkDisconnection _info);

	public delegate void FailedToConnectDelegate(NetworkConnectionError _error);

	public delegate void PlayerConnectedDelegate(NetworkPlayer _player);

	public delegate void PlayerDisconnectedDelegate(NetworkPlayer _player);

	public static readonly NetworkCommon Network = new NetworkCommon();

	public event UpdateDelegate UpdateEv;

	public event UpdateDelegate LateUpdateEv;

	public event Action ApplicationQuitEv;

	public event Action DestroyEv;

	public event ConnectedToServerDelegate ConnectedToServerEv;

	public event DisconnectedFromServerDelegate DisconnectedFromServerEv;

	public event FailedToConnectDelegate FailedToConnectEv;

	public event PlayerConnectedDelegate PlayerConnectedEv;

	public event PlayerDisconnectedDelegate PlayerDisconnectedEv;

	private EInitResult apiStatus;

	public static EInitResult ApiStatus
	{
		get
		{
			return Instance.apiStatus;
		}
	}

	// An IPv4 address held with its first byte lowest.
	public static string ToAddr(uint _ip)
	{
		return string.Format("{0}.{1}.{2}.{3}", _ip & 255, (_ip >> 8) & 255, (_ip >> 16) & 255, _ip >> 24);
	}

	protected override void Awake()
	{
		base.Awake();
		apiStatus = SteamAPI.Init() ? EInitResult.Ok : EInitResult.OFFLINE;
		Log.Out("Steam API: " + apiStatus);
	}

	protected void Update()
	{
		if (apiStatus == EInitResult.Ok)
		{
			SteamAPI.RunCallbacks();
		}
		if (UpdateEv != null)
		{
			UpdateEv();
		}
	}

	protected void LateUpdate()
	{
		if (LateUpdateEv != null)
		{
			LateUpdateEv();
		}
	}

	protected void OnApplicationQuit()
	{
		if (ApplicationQuitEv != null)
		{
			ApplicationQuitEv();
		}
		Network.Disconnect();
	}

	protected override void OnDestroy()
	{
		if (DestroyEv != null)
		{
			DestroyEv();
		}
		if (apiStatus == EInitResult.Ok)
		{
			SteamAPI.Shutdown();
		}
		base.OnDestroy();
	}

	protected void OnConnectedToServer()
	{
		if (ConnectedToServerEv != null)
		{
			ConnectedToServerEv();
		}
	}

	protected void OnDisconnectedFromServer(NetworkDisconnection _info)
	{
		if (DisconnectedFromServerEv != null)
		{
			DisconnectedFromServerEv(_info);
		}
	}

	protected void OnFailedToConnect(NetworkConnectionError _error)
	{
		if (FailedToConnectEv != null)
		{
			FailedToConnectEv(_error);
		}
	}

	protected void OnPlayerConnected(NetworkPlayer _player)
	{
		if (PlayerConnectedEv != null)
		{
			PlayerConnectedEv(_player);
		}
	}

	protected void OnPlayerDisconnected(NetworkPlayer _player)
	{
		if (PlayerDisconnectedEv != null)
		{
			PlayerDisconnectedEv(_player);
		}
	}

	/// <summary>
	/// The player's Steam account: signing in, joining a friend's lobby, the overlay browser.
	/// </summary>
	public static class User
	{
		private static readonly List<Action> loggedInHandlers = new List<Action>();

		public static void LoginToSteam(LoginUserCallback _callback)
		{
			if (ApiStatus != EInitResult.Ok || !SteamUser.BLoggedOn())
			{
				_callback(string.Empty, EInitResult.OFFLINE, "Steam is not running or not logged on");
				return;
			}
			// The signed-in account is the player's id on every server.
			GamePrefs.Set(EnumGamePrefs.PlayerId, SteamUser.GetSteamID().ToString());
			_callback(GamePrefs.GetString(EnumGamePrefs.PlayerName), EInitResult.Ok, string.Empty);
			foreach (Action handler in loggedInHandlers)
			{
				handler();
			}
		}

		public static void AddLoggedInHandler(Action _handler)
		{
			loggedInHandlers.Add(_handler);
		}

		public static void JoinLobby(ulong _lobbyId)
		{
			// A lobby is reached through Steam only.
			Network.ConnectionFailedEv("cannot join lobby " + _lobbyId + ": Steam is not running");
		}

		public static void OpenBrowser(string _url)
		{
			Log.Out("Steam overlay not available, page not opened: " + _url);
		}
	}

	/// <summary>
	/// The server lists this client browses, and the Steam game server this process announces.
	/// </summary>
	public static class Masterserver
	{
		public static readonly MasterserverClient Client = new MasterserverClient();

		public static readonly MasterserverServer Server = new MasterserverServer();
	}
}
