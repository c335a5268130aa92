// Stands in for Steamworks (Steamworks.NET): the service is not running, so nobody is logged on, there are no friends or lobbies, P2P and auth are refused; stats and achievements are kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamAPI
	{
		public static bool Init()
		{
			return false;
		}

		/// <summary>
		/// Delivers nothing here; handlers run only inside Callback&lt;T&gt;.Raise, on the caller's
		/// thread.
		/// </summary>
		public static void RunCallbacks()
		{
		}

		public static void Shutdown()
		{
		}
	}

	public static class SteamUser
	{
		public static bool BLoggedOn()
		{
			return false;
		}

		public static CSteamID GetSteamID()
		{
			return CSteamID.Nil;
		}

		public static HAuthTicket GetAuthSessionTicket(byte[] _ticket, int _maxTicket, out uint _ticketSize)
		{
			_ticketSize = 0u;
			return HAuthTicket.Invalid;
		}

		public static void CancelAuthTicket(HAuthTicket _ticket)
		{
		}
	}

	public static class SteamGameServer
	{
		public static EBeginAuthSessionResult BeginAuthSession(byte[] _authTicket, int _ticketSize, CSteamID _steamId)
		{
			return EBeginAuthSessionResult.k_EBeginAuthSessionResultInvalidTicket;
		}

		public static void EndAuthSession(CSteamID _steamId)
		{
		}
	}

	public static class SteamFriends
	{
		public static int GetFriendCount(EFriendFlags _flags)
		{
			return 0;
		}

		public static CSteamID GetFriendByIndex(int _index, EFriendFlags _flags)
		{
			return CSteamID.Nil;
		}

		public static bool GetFriendGamePlayed(CSteamID _friend, out FriendGameInfo_t _gameInfo)
		{
			_gameInfo = new FriendGameInfo_t();
			return false;
		}

		public static void ActivateGameOverlay(string _dialog)
		{
		}
	}

	public static class SteamMatchmaking
	{
		public static void AddRequestLobbyListStringFilter(string _key, string _value, ELobbyComparison _comparison)
		{
		}

		public static SteamAPICall_t RequestLobbyList()
		{
			return SteamAPICall_t.Invalid;
		}

		public static CSteamID GetLobbyByIndex(int _index)
		{
			return CSteamID.Nil;
		}

		public static bool RequestLobbyData(CSteamID _lobby)
		{
			return false;
		}

		public static int GetLobbyDataCount(CSteamID _lobby)
		{
			return 0;
		}

		public static bool GetLobbyDataByIndex(CSteamID _lobby, int _index, out string _key, int _keySize, out string _value, int _valueSize)
		{
			_key = string.Empty;
			_value = string.Empty;
			return false;
		}
	}

	public static class SteamNetworking
	{
		public static bool SendP2PPacket(CSteamID _remote, byte[] _data, uint _size, EP2PSend _sendType, int _channel = 0)
		{
			return false;
		}

		public static bool ReadP2PPacket(byte[] _dest, uint _destSize, out uint _msgSize, out CSteamID _remote, int _channel = 0)
		{
			_msgSize = 0u;
			_remote = CSteamID.Nil;
			return false;
		}

		public static bool GetP2PSessionState(CSteamID _remote, out P2PSessionState_t _state)
		{
			_state = new P2PSessionState_t();
			return false;
		}

		public static bool AcceptP2PSessionWithUser(CSteamID _remote)
		{
			return false;
		}

		public static bool CloseP2PSessionWithUser(CSteamID _remote)
		{
			return false;
		}
	}

	public static class SteamGameServerNetworking
	{
		public static bool SendP2PPacket(CSteamID _remote, byte[] _data, uint _size, EP2PSend _sendType, int _channel = 0)
		{
			return false;
		}

		public static bool ReadP2PPacket(byte[] _dest, uint _destSize, out uint _msgSize, out CSteamID _remote, int _channel = 0)
		{
			_msgSize = 0u;
			_remote = CSteamID.Nil;
			return false;
		}

		public static bool GetP2PSessionState(CSteamID _remote, out P2PSessionState_t _state)
		{
			_state = new P2PSessionState_t();
			return false;
		}

		public static bool AcceptP2PSessionWithUser(CSteamID _remote)
		{
			return false;
		}

		public static bool CloseP2PSessionWithUser(CSteamID _remote)
		{
			return false;
		}
	}

	public static class SteamUtils
	{
		public static bool ShowGamepadTextInput(EGamepadTextInputMode _mode, EGamepadTextInputLineMode _lineMode, string _description, uint _maxChars, string _existingText)
		{
			return false;
		}

		// No text input is ever shown, so none was entered.
		public static uint GetEnteredGamepadTextLength()
		{
			return 0;
		}

		public static bool GetEnteredGamepadTextInput(out string _text, uint _textSize)
		{
			_text = string.Empty;
			return false;
		}
	}

	// The account's stats and achievements, kept in memory: every stat 0 and every achievement not
	// achieved until set. Nobody is logged on, so the current stats are never requested.
	public static class SteamUserStats
	{
		private static readonly Dictionary<string, int> intStats = new Dictionary<string, int>();

		private static readonly Dictionary<string, float> floatStats = new Dictionary<string, float>();

		private static readonly HashSet<string> achieved = new HashSet<string>();

		public static bool RequestCurrentStats()
		{
			return false;
		}

		/// <summary>
		/// Returns true even for a name never set, with 0 in _value, and keeps int and float stats
		/// of the same name apart; Steamworks returns false for an unknown stat or one of the other
		/// type.
		/// </summary>
		public static bool GetStat(string _name, out int _value)
		{
			intStats.TryGetValue(_name, out _value);
			return true;
		}

		public static bool GetStat(string _name, out float _value)
		{
			floatStats.TryGetValue(_name, out _value);
			return true;
		}

		public static bool SetStat(string _name, int _value)
		{
			intStats[_name] = _value;
			return true;
		}

		public static bool SetStat(string _name, float _value)
		{
			floatStats[_name] = _value;
			return true;
		}

		public static bool GetAchievement(string _name, out bool _achieved)
		{
			_achieved = achieved.Contains(_name);
			return true;
		}

		public static bool SetAchievement(string _name)
		{
			achieved.Add(_name);
			return true;
		}

		/// <summary>
		/// Always true and sends no UserStatsStored_t, unlike Steamworks, which uploads the values
		/// and reports through that callback.
		/// </summary>
		public static bool StoreStats()
		{
			return true;
		}
	}
}
