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
		string value = _gsi.GetValue(GameInfoString.IP);
		int value2 = _gsi.GetValue(GameInfoInt.Port);
		string text = _gsi.GetPassword();
		if (string.IsNullOrEmpty(value))
		{
			Log.Out("NetworkClientUnity connection failed! No IP provided!");
			return;
		}
		Log.Out("NetworkClientUnity connecting to: " + value + ":" + value2);
		if (!string.IsNullOrEmpty(text))
		{
			Network.Connect(value, value2, text);
		}
		else
		{
			NetworkConnectionError networkConnectionError = Network.Connect(value, value2);
		}
	}

	public void Disconnect()
	{
		if (Network.isClient)
		{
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
		return NetworkError.Ok;
	}

	protected void OnConnectedToServer()
	{
		this.mConnected = true;
		INetConnection[] array = new INetConnection[2];
		for (int i = 0; i < 2; i++)
		{
			array[i] = new NetConnectionRPC(i, null, this);
		}
		SingletonMonoBehaviour<ConnectionManager>.Instance.SetConnectionToServer(array);
	}

	protected void OnDisconnectedFromServer(NetworkDisconnection _info)
	{
		if (Steam.Network.IsClient)
		{
			if (this.mConnected)
			{
				Steam.Network.DisconnectedFromServerEv(_info.ToString());
				this.mConnected = false;
			}
		}
	}

	protected void OnFailedToConnect(NetworkConnectionError _error)
	{
		NetworkCommon network = Steam.Network;
		bool isClient = network.IsClient;
		if (isClient)
		{
			this.Disconnect();
			if (_error == NetworkConnectionError.InvalidPassword)
			{
				NetworkCommon network2 = Steam.Network;
				network2.InvalidPasswordEv();
			}
			else
			{
				NetworkCommon network3 = Steam.Network;
				string text = _error.ToString();
				network3.ConnectionFailedEv(text);
			}
		}
	}

	private bool mConnected;
}
