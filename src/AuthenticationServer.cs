/*
 * Handles the server side of Steam ticket authentication. AuthenticateUser starts a Steam session
 * for a joining client's ticket and reports at once whether Steam accepted it. Later, the
 * asynchronous ValidateAuthTicketResponse kicks players whose validation failed or whose owning
 * account is banned, and registers all others with EACServer. InitCallbacks must run to hook up
 * that response, and StartServer must supply the ban delegate before any response arrives, because
 * that delegate is called without a null check.
 */
using Steamworks;


public class AuthenticationServer
{
	private Callback<ValidateAuthTicketResponse_t> cbValidateTicket;
	private KickPlayerDelegate m_KickPlayerDel;
	private IsBannedDelegate m_IsBannedDelegate;

	public AuthenticationServer()
	{
	}

	public void InitCallbacks(bool _dedicated)
	{
		if (cbValidateTicket == null)
		{
			// CreateGameServer registers the callback with the game-server Steam context; the null
			// check makes repeated calls harmless.
			cbValidateTicket = Callback<ValidateAuthTicketResponse_t>.CreateGameServer(ValidateAuthTicketResponse);
		}
	}

	public void AuthenticateUser(ClientInfo _cInfo, AuthenticateUserCallback _delegate)
	{
		Log.Out("AuthenticationServer.AuthenticateUser");
		// Empty names or ids are rejected before the id is parsed.
		if (string.IsNullOrEmpty(_cInfo.playerName) || string.IsNullOrEmpty(_cInfo.playerId))
		{
			Log.Out("Failed with invalid name or SteamId");
			_delegate(_cInfo, EnumAuthenticationResult.ErrOther);
		}
		else
		{
			// ulong.Parse throws if the player id is not numeric.
			CSteamID id = new CSteamID(ulong.Parse(_cInfo.playerId));
			EBeginAuthSessionResult eBeginAuthSessionResult = SteamGameServer.BeginAuthSession(_cInfo.ticket, _cInfo.ticket.Length, id);
			Log.Out(string.Concat("SteamGameServer.BeginAuthSession for ", _cInfo.playerName, " - ", id, " - ", _cInfo.ticket.Length, " bytes Result:", eBeginAuthSessionResult));
			if (eBeginAuthSessionResult == EBeginAuthSessionResult.k_EBeginAuthSessionResultOK)
			{
				_delegate(_cInfo, EnumAuthenticationResult.Authenticated);
			}
			else
			{
				_delegate(_cInfo, EnumAuthenticationResult.ErrOther);
				// Ending the session on failure stops Steam from tracking a ticket that was never
				// accepted.
				SteamGameServer.EndAuthSession(id);
			}
		}
	}

	public void RemoveUser(string _steamId)
	{
		// TryParse makes bad ids a silent no-op instead of an exception.
		if (!string.IsNullOrEmpty(_steamId) && ulong.TryParse(_steamId, out var result))
		{
			SteamGameServer.EndAuthSession(new CSteamID(result));
		}
	}

	protected void ValidateAuthTicketResponse(ValidateAuthTicketResponse_t _resp)
	{
		ulong steamId = _resp.m_SteamID.m_SteamID;
		ulong steamIdGameOwner = _resp.m_OwnerSteamID.m_SteamID;
		// Responses for players with no matching client are ignored.
		ClientInfo clientInfoForPlayerId = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForPlayerId(steamId.ToString());
		if (clientInfoForPlayerId != null)
		{
			string playerName = clientInfoForPlayerId.playerName;
			// ownerId is stored before the result is checked, because the ban check below reads
			// it.
			clientInfoForPlayerId.ownerId = steamIdGameOwner.ToString();
			Log.Out($"AuthenticationServer.ValidateAuthTicketResponse for steamId: {steamId}, ownerId: {steamIdGameOwner}, result: {_resp.m_eAuthSessionResponse}");
			if (_resp.m_eAuthSessionResponse != EAuthSessionResponse.k_EAuthSessionResponseOK)
			{
				Log.Out($"  Validation failed for steamId: {steamId}, name: {playerName}");
				if (m_KickPlayerDel != null)
				{
					m_KickPlayerDel(clientInfoForPlayerId, "EAC auth failed");
				}
			}
			else if (steamIdGameOwner != steamId && m_IsBannedDelegate(clientInfoForPlayerId.ownerId, out var banUntil, out var banReason))
			{
				// This branch is reached only when the ticket is valid, the game owner differs
				// from the player, and the owner's id is banned. The kick text fills the localized
				// template with the name, the ban end and the reason.
				Log.Out($"  Player {steamIdGameOwner} ({playerName}) is banned: '{banReason}'");
				if (m_KickPlayerDel != null)
				{
					m_KickPlayerDel(clientInfoForPlayerId, string.Format(Localization.Get("auth_playerBannedKickReason", ""), playerName, banUntil.ToString(), banReason));
				}
			}
			else
			{
				// Registration with EACServer happens only on this path.
				SingletonMonoBehaviour<EACServer>.Instance.RegisterUser(clientInfoForPlayerId, true);
			}
		}
	}

	public void StartServer(KickPlayerDelegate _kickPlayerDelegate, IsBannedDelegate _isBannedDelegate)
	{
		m_KickPlayerDel = _kickPlayerDelegate;
		m_IsBannedDelegate = _isBannedDelegate;
	}
}
