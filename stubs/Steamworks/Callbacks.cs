// Stands in for Steamworks (Steamworks.NET): callbacks and call results, which the absent service never sends; Callback<T>.Raise hands one to the live handlers.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public sealed class Callback<T> where T : struct
	{
		public delegate void DispatchDelegate(T _param);

		// Held weakly: a handler lives as long as its owner keeps the Callback object.
		private static readonly List<WeakReference<Callback<T>>> registered = new List<WeakReference<Callback<T>>>();

		private readonly DispatchDelegate func;

		private Callback(DispatchDelegate _func)
		{
			func = _func;
			lock (registered)
			{
				registered.Add(new WeakReference<Callback<T>>(this));
			}
		}

		public static Callback<T> Create(DispatchDelegate _func)
		{
			return new Callback<T>(_func);
		}

		/// <summary>
		/// Same as Create in this stub, so Raise reaches client and game-server handlers alike;
		/// Steamworks.NET keeps game-server callbacks apart from client ones.
		/// </summary>
		public static Callback<T> CreateGameServer(DispatchDelegate _func)
		{
			return new Callback<T>(_func);
		}

		// Unregisters the handler: it gets nothing more.
		public void Dispose()
		{
			lock (registered)
			{
				registered.RemoveAll(_ref => !_ref.TryGetTarget(out Callback<T> callback) || callback == this);
			}
		}

		// Not Steamworks API: delivers _param to every live handler of T, as the service would; returns how many got it.
		public static int Raise(T _param)
		{
			List<Callback<T>> live = new List<Callback<T>>();
			lock (registered)
			{
				registered.RemoveAll(_ref => !_ref.TryGetTarget(out _));
				foreach (WeakReference<Callback<T>> reference in registered)
				{
					if (reference.TryGetTarget(out Callback<T> callback))
					{
						live.Add(callback);
					}
				}
			}
			foreach (Callback<T> callback in live)
			{
				callback.func(_param);
			}
			return live.Count;
		}
	}

	public sealed class CallResult<T> where T : struct
	{
		public delegate void APIDispatchDelegate(T _param, bool _ioFailure);

		private APIDispatchDelegate func;

		private SteamAPICall_t call = SteamAPICall_t.Invalid;

		private CallResult(APIDispatchDelegate _func)
		{
			func = _func;
		}

		public static CallResult<T> Create(APIDispatchDelegate _func = null)
		{
			return new CallResult<T>(_func);
		}

		/// <summary>
		/// This only records the handle and never calls func in this stub, whereas Steamworks.NET
		/// calls it from SteamAPI.RunCallbacks once the call completes.
		/// </summary>
		public void Set(SteamAPICall_t _call, APIDispatchDelegate _func = null)
		{
			if (_func != null)
			{
				func = _func;
			}
			call = _call;
		}

		public bool IsActive()
		{
			return call.m_SteamAPICall != SteamAPICall_t.Invalid.m_SteamAPICall;
		}

		public void Cancel()
		{
			call = SteamAPICall_t.Invalid;
		}
	}

	public struct P2PSessionRequest_t
	{
		public CSteamID m_steamIDRemote;
	}

	public struct P2PSessionConnectFail_t
	{
		public CSteamID m_steamIDRemote;

		public byte m_eP2PSessionError;
	}

	public struct P2PSessionState_t
	{
		public byte m_bConnectionActive;

		public byte m_bConnecting;

		public byte m_eP2PSessionError;

		public uint m_nRemoteIP;
	}

	public struct ValidateAuthTicketResponse_t
	{
		public CSteamID m_SteamID;

		public EAuthSessionResponse m_eAuthSessionResponse;

		public CSteamID m_OwnerSteamID;
	}

	public struct LobbyDataUpdate_t
	{
		public ulong m_ulSteamIDLobby;

		public byte m_bSuccess;
	}

	public struct LobbyMatchList_t
	{
		public uint m_nLobbiesMatching;
	}

	public struct FriendGameInfo_t
	{
		public CSteamID m_steamIDLobby;
	}

	public struct GamepadTextInputDismissed_t
	{
		public bool m_bSubmitted;
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;

		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;

		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;

		public string m_rgchAchievementName;

		public uint m_nCurProgress;

		public uint m_nMaxProgress;
	}
}
