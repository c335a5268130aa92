/*
 * Implements the client over Unity's older Network API. Connect starts a connection with or
 * without a password, and the Steam events wired in the constructor report the outcome. SendData
 * sends each packet to the server as the RPC named by NetworkCommonUnity.RPCName. A successful
 * connection registers two RPC connections with ConnectionManager, as the UNET client does.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkClientUnity : INetworkClient
{
	public NetworkClientUnity()
	{
		SingletonMonoBehaviour<Steam>.Instance.ConnectedToServerEv += new Steam.ConnectedToServerDelegate(OnConnectedToServer);
		SingletonMonoBehaviour<Steam>.Instance.DisconnectedFromServerEv += new Steam.DisconnectedFromServerDelegate(this.OnDisconnectedFromServer);
		SingletonMonoBehaviour<Steam>.Instance.FailedToConnectEv += new Steam.FailedToConnectDelegate(this.OnFailedToConnect);
	}

	public void InitCallbacks(bool _dedicated)
	{
	}

	public void Connect(GameServerInfo _gsi)
	{
		string ip = _gsi.GetValue(GameInfoString.IP);
		int port = _gsi.GetValue(GameInfoInt.Port);
		string password = _gsi.GetPassword();
		if (string.IsNullOrEmpty(ip))
		{
			Log.Out("NetworkClientUnity connection failed! No IP provided!");
			return;
		}
		Log.Out("NetworkClientUnity connecting to: " + ip + ":" + port);
		if (!string.IsNullOrEmpty(password))
		{
			Network.Connect(ip, port, password);
		}
		else
		{
			NetworkConnectionError networkConnectionError = Network.Connect(ip, port);
		}
	}

	public void Disconnect()
	{
		if (Network.isClient)
		{
			// Cleared before Network.Disconnect so that OnDisconnectedFromServer does not report
			// this locally started disconnect.
			this.mConnected = false;
			Network.Disconnect(200);
		}
	}

	public NetworkError SendData(int _channel, byte[] _data)
	{
		SingletonMonoBehaviour<Steam>.Instance.GetComponent<NetworkView>().RPC(NetworkCommonUnity.RPCName, RPCMode.Server, new object[]
		{
			_channel,
			_data
		});
		// The RPC call gives back no error code, so Ok is always returned.
		return NetworkError.Ok;
	}

	protected void OnConnectedToServer()
	{
		this.mConnected = true;
		INetConnection[] connections = new INetConnection[2];
		for (int i = 0; i < 2; i++)
		{
			connections[i] = new NetConnectionRPC(i, null, this);
		}
		SingletonMonoBehaviour<ConnectionManager>.Instance.SetConnectionToServer(connections);
	}

	protected void OnDisconnectedFromServer(NetworkDisconnection _info)
	{
		if (Steam.Network.IsClient)
		{
			// Only a connection that had succeeded is reported, and only once, since the flag is
			// cleared here.
			if (this.mConnected)
			{
				Steam.Network.DisconnectedFromServerEv(_info.ToString());
				this.mConnected = false;
			}
		}
	}

	protected void OnFailedToConnect(NetworkConnectionError _error)
	{
		if (Steam.Network.IsClient)
		{
			this.Disconnect();
			// A wrong password raises its own event so it can be told apart from other connection
			// failures.
			if (_error == NetworkConnectionError.InvalidPassword)
			{
				Steam.Network.InvalidPasswordEv();
			}
			else
			{
				Steam.Network.ConnectionFailedEv(_error.ToString());
			}
		}
	}

	private bool mConnected;
}
