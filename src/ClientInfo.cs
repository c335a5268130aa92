using Steamworks;
using UnityEngine;

/// <summary>
/// A client connected to this server: the network server it came through and its id there, its
/// two package channels, who it is and the entity it plays.
/// </summary>
public class ClientInfo
{
	public INetworkServer network;

	public INetConnection[] netConnection;

	public int unetConnectionId = -1;

	public NetworkPlayer networkPlayer;

	public CSteamID steamId = CSteamID.Nil;

	public string playerId;

	public string playerName;

	public string ownerId;

	public byte[] ticket;

	public string ip;

	public int ping;

	public int entityId = -1;

	public void SendPackage(NetPackage _package)
	{
		netConnection[_package.Channel].AddToSendQueue(_package);
	}

	public override string ToString()
	{
		return string.Format("EntityID={0}, PlayerID='{1}', OwnerID='{2}', PlayerName='{3}'", entityId, playerId, ownerId, playerName);
	}
}
