/*
 * Implements the server over Unity's older Network API. StartServer sets the incoming password and
 * listens on the game port for up to 128 connections. The Steam events wired in the constructor
 * report players joining and leaving, and each new client gets a ClientInfo with two RPC
 * connections. Packets go to a single player as the RPC named by NetworkCommonUnity.RPCName.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkServerUnity : INetworkServer
{
	public NetworkServerUnity()
	{
		SingletonMonoBehaviour<Steam>.Instance.PlayerConnectedEv += new Steam.PlayerConnectedDelegate(this.OnPlayerConnected);
		SingletonMonoBehaviour<Steam>.Instance.PlayerDisconnectedEv += new Steam.PlayerDisconnectedDelegate(this.OnPlayerDisconnected);
	}

	public void InitCallbacks(bool _dedicated)
	{
	}

	public NetworkConnectionError StartServer(string _password)
	{
		// _password must not be null here; an empty one leaves the server open without a password.
		if (_password.Length > 0)
		{
			Network.incomingPassword = _password;
		}
		else
		{
			Network.incomingPassword = string.Empty;
		}
		// Listens on ServerPort itself, not the +3 offset the UNET host uses, with NAT
		// punchthrough off.
		NetworkConnectionError networkConnectionError = Network.InitializeServer(128, GamePrefs.GetInt(EnumGamePrefs.ServerPort), false);
		if (networkConnectionError == NetworkConnectionError.NoError)
		{
			Log.Out("NetworkServerUnity Started");
		}
		else
		{
			Log.Out("NetworkServerUnity Start failed - Error:" + networkConnectionError.ToString());
		}
		return networkConnectionError;
	}

	public void StopServer()
	{
		Network.Disconnect(200);
		Log.Out("NetworkServerUnity Stopped");
	}

	public void DropClient(ClientInfo _clientInfo)
	{
		using (ProfilerUsingFactory.Profile("NetworkServerUnity.DropClient"))
		{
			// Buffered RPCs from the player are removed before the connection is closed, and no
			// disconnect notification is sent.
			Network.RemoveRPCs(_clientInfo.networkPlayer);
			Network.CloseConnection(_clientInfo.networkPlayer, false);
		}
	}

	public NetworkError SendData(ClientInfo _cInfo, int _channel, byte[] _data)
	{
		SingletonMonoBehaviour<Steam>.Instance.GetComponent<NetworkView>().RPC(NetworkCommonUnity.RPCName, _cInfo.networkPlayer, new object[]
		{
			_channel,
			_data
		});
		// The RPC call gives back no error code, so Ok is always returned.
		return NetworkError.Ok;
	}

	public string GetIP(ClientInfo _cInfo)
	{
		return _cInfo.networkPlayer.ipAddress;
	}

	public int GetPing(ClientInfo _cInfo)
	{
		return Network.GetAveragePing(_cInfo.networkPlayer);
	}

	protected void OnPlayerConnected(NetworkPlayer _networkPlayer)
	{
		ClientInfo clientInfo = new ClientInfo();
		clientInfo.networkPlayer = _networkPlayer;
		clientInfo.network = this;
		clientInfo.netConnection = new INetConnection[2];
		for (int i = 0; i < 2; i++)
		{
			clientInfo.netConnection[i] = new NetConnectionRPC(i, clientInfo, null);
		}
		SingletonMonoBehaviour<ConnectionManager>.Instance.AddClient(clientInfo);
		SingletonMonoBehaviour<ConnectionManager>.Instance.Net_PlayerConnected(clientInfo);
	}

	protected void OnPlayerDisconnected(NetworkPlayer _player)
	{
		ClientInfo clientInfoForNetworkPlayer = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForNetworkPlayer(_player);
		SingletonMonoBehaviour<ConnectionManager>.Instance.Net_PlayerDisconnected(clientInfoForNetworkPlayer);
	}
}
