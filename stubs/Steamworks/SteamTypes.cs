// Stands in for Steamworks (Steamworks.NET): the id and handle types and the enums that src/ uses.
using System;

namespace Steamworks
{
	public struct CSteamID : IEquatable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();

		public ulong m_SteamID;

		public CSteamID(ulong _id)
		{
			m_SteamID = _id;
		}

		public bool Equals(CSteamID _other)
		{
			return m_SteamID == _other.m_SteamID;
		}

		public override bool Equals(object _other)
		{
			return _other is CSteamID && Equals((CSteamID)_other);
		}

		public override int GetHashCode()
		{
			return m_SteamID.GetHashCode();
		}

		public override string ToString()
		{
			return m_SteamID.ToString();
		}

		public static bool operator ==(CSteamID _a, CSteamID _b)
		{
			return _a.m_SteamID == _b.m_SteamID;
		}

		public static bool operator !=(CSteamID _a, CSteamID _b)
		{
			return _a.m_SteamID != _b.m_SteamID;
		}
	}

	public struct HAuthTicket : IEquatable<HAuthTicket>
	{
		public static readonly HAuthTicket Invalid = new HAuthTicket(0u);

		public uint m_HAuthTicket;

		public HAuthTicket(uint _value)
		{
			m_HAuthTicket = _value;
		}

		public bool Equals(HAuthTicket _other)
		{
			return m_HAuthTicket == _other.m_HAuthTicket;
		}

		public override bool Equals(object _other)
		{
			return _other is HAuthTicket && Equals((HAuthTicket)_other);
		}

		public override int GetHashCode()
		{
			return m_HAuthTicket.GetHashCode();
		}

		public static bool operator ==(HAuthTicket _a, HAuthTicket _b)
		{
			return _a.m_HAuthTicket == _b.m_HAuthTicket;
		}

		public static bool operator !=(HAuthTicket _a, HAuthTicket _b)
		{
			return _a.m_HAuthTicket != _b.m_HAuthTicket;
		}
	}

	public struct SteamAPICall_t
	{
		/// <summary>
		/// Steamworks.NET marks an invalid call with 0, but this stub uses ulong.MaxValue, so a
		/// default SteamAPICall_t holds 0 and passing it to CallResult.Set makes IsActive return
		/// true.
		/// </summary>
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(ulong.MaxValue);

		public ulong m_SteamAPICall;

		public SteamAPICall_t(ulong _value)
		{
			m_SteamAPICall = _value;
		}
	}

	/// <summary>
	/// Only three codes, with the numbers Steamworks.NET gives them; any other result has no name
	/// here.
	/// </summary>
	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultFail = 2,
		k_EResultNotLoggedOn = 21
	}

	public enum EP2PSend
	{
		k_EP2PSendUnreliable,
		k_EP2PSendUnreliableNoDelay,
		k_EP2PSendReliable,
		k_EP2PSendReliableWithBuffering
	}

	public enum EP2PSessionError
	{
		k_EP2PSessionErrorNone,
		k_EP2PSessionErrorNotRunningApp,
		k_EP2PSessionErrorNoRightsToApp,
		k_EP2PSessionErrorDestinationNotLoggedIn,
		k_EP2PSessionErrorTimeout,
		k_EP2PSessionErrorMax
	}

	public enum EBeginAuthSessionResult
	{
		k_EBeginAuthSessionResultOK,
		k_EBeginAuthSessionResultInvalidTicket,
		k_EBeginAuthSessionResultDuplicateRequest,
		k_EBeginAuthSessionResultInvalidVersion,
		k_EBeginAuthSessionResultGameMismatch,
		k_EBeginAuthSessionResultExpiredTicket
	}

	public enum EAuthSessionResponse
	{
		k_EAuthSessionResponseOK,
		k_EAuthSessionResponseUserNotConnectedToSteam,
		k_EAuthSessionResponseNoLicenseOrExpired,
		k_EAuthSessionResponseVACBanned,
		k_EAuthSessionResponseLoggedInElseWhere,
		k_EAuthSessionResponseVACCheckTimedOut,
		k_EAuthSessionResponseAuthTicketCanceled,
		k_EAuthSessionResponseAuthTicketInvalidAlreadyUsed,
		k_EAuthSessionResponseAuthTicketInvalid,
		k_EAuthSessionResponsePublisherIssuedBan
	}

	[Flags]
	public enum EFriendFlags
	{
		k_EFriendFlagNone = 0,
		k_EFriendFlagImmediate = 4,
		k_EFriendFlagAll = 0xFFFF
	}

	public enum ELobbyComparison
	{
		k_ELobbyComparisonEqualToOrLessThan = -2,
		k_ELobbyComparisonLessThan = -1,
		k_ELobbyComparisonEqual = 0,
		k_ELobbyComparisonGreaterThan = 1,
		k_ELobbyComparisonEqualToOrGreaterThan = 2,
		k_ELobbyComparisonNotEqual = 3
	}

	public enum EGamepadTextInputMode
	{
		k_EGamepadTextInputModeNormal,
		k_EGamepadTextInputModePassword
	}

	public enum EGamepadTextInputLineMode
	{
		k_EGamepadTextInputLineModeSingleLine,
		k_EGamepadTextInputLineModeMultipleLines
	}
}
