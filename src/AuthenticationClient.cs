/*
 * Requests a Steam auth session ticket when joining a server and cancels it on disconnect or
 * destroy, so at most one ticket handle is live at a time.
 */
using Steamworks;


public class AuthenticationClient
{
	private HAuthTicket m_AuthTicketHandle = HAuthTicket.Invalid;

	public AuthenticationClient()
	{
		// Subscribing here ties ticket cleanup to the Steam singleton's disconnect and destroy
		// events.
		SingletonMonoBehaviour<Steam>.Instance.DisconnectedFromServerEv += OnDisconnectFromServer;
		SingletonMonoBehaviour<Steam>.Instance.DestroyEv += OnDestroy;
	}

	public void InitCallbacks(bool _dedicated)
	{
	}

	public byte[] GetAuthTicket()
	{
		byte[] ticket = new byte[1024];
		if (SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo.GetValue(GameInfoBool.IsDedicated))
		{
			// Dedicated servers are added to the Steam favorites list whenever a ticket is
			// requested for them.
			Steam.Masterserver.Client.AddFavorite(SingletonMonoBehaviour<ConnectionManager>.Instance.LastGameServerInfo, true);
		}
		Log.Out("SteamUser.GetAuthSessionTicket");
		if (m_AuthTicketHandle != HAuthTicket.Invalid)
		{
			// Any earlier ticket is cancelled before a new one is issued, so only one stays
			// active.
			SteamUser.CancelAuthTicket(m_AuthTicketHandle);
			m_AuthTicketHandle = HAuthTicket.Invalid;
		}
		uint pcbTicket;
		m_AuthTicketHandle = SteamUser.GetAuthSessionTicket(ticket, ticket.Length, out pcbTicket);
		return ticket;
	}

	protected void OnDisconnectFromServer(UnityEngine.NetworkDisconnection _info)
	{
		if (m_AuthTicketHandle != HAuthTicket.Invalid)
		{
			SteamUser.CancelAuthTicket(m_AuthTicketHandle);
			m_AuthTicketHandle = HAuthTicket.Invalid;
		}
	}

	protected void OnDestroy()
	{
		OnDisconnectFromServer(UnityEngine.NetworkDisconnection.Disconnected);
	}
}
