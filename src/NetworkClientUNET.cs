/*
 * Runs the client side of the UNET transport. Connect opens the shared transport host through
 * NetworkCommonUNET and requests a connection. OnUpdate, hooked to the Steam update event in the
 * constructor, then drains transport events every frame. On a ConnectEvent it registers two RPC
 * connections with ConnectionManager and sends the password on the authentication channel; the
 * server's one-byte reply decides whether ConnectionManager is told the password was refused. Game
 * packets go out through SendData and come back through DataReceived, and every disconnect, failed
 * or not, ends in Disconnect, which also shuts the transport down.
 */
using System.Text;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkClientUNET : INetworkClient
{
	/// <summary>
	/// Subscribing here means OnUpdate polls from construction on, but it does nothing until a
	/// socket and a connection id exist.
	/// </summary>
	public NetworkClientUNET()
	{
		SingletonMonoBehaviour<Steam>.Instance.UpdateEv += new Steam.UpdateDelegate(this.OnUpdate);
	}

	public void InitCallbacks(bool _dedicated)
	{
	}

	public void Connect(GameServerInfo _gsi)
	{
		string ip = _gsi.GetValue(GameInfoString.IP);
		int port = _gsi.GetValue(GameInfoInt.Port);
		// Kept for Authenticate, which may run later from OnUpdate once the ConnectEvent arrives.
		this.mPassword = _gsi.GetPassword();

		if (string.IsNullOrEmpty(ip))
		{
			Log.Out("NetworkClientUNET connection failed! No IP provided!");
			return;
		}

		Log.Out("NetworkClientUNET connecting to: " + ip + ":" + port);

		// When already connected, the transport is left as it is and only the password is sent
		// again.
		if (!mConnected)
		{
			NetworkCommonUNET.InitNetwork(false);

			byte error;
			// The transport port is three above the advertised game port, matching the server's
			// AddHost on ServerPort + 3; for example, port 5000 is reached at 5003. The connection
			// is only requested here, and success arrives later as a ConnectEvent in OnUpdate.
			mConnectionId = NetworkTransport.Connect(NetworkCommonUNET.UdpSocket, ip, port + 3, 0, out error);

			NetworkError networkError = NetworkCommonUNET.GetNetError(error);

			if (networkError != NetworkError.Ok)
			{
				Log.Error("Connection failed: {0}", new object[]
				{
					networkError.ToString()
				});
				// Reset first so Disconnect skips the transport disconnect for a connection that
				// never existed, while still shutting down the host opened above.
				mConnectionId = -1;
				Disconnect();
				Steam.Network.ConnectionFailedEv(networkError.ToString());
			}
		}
		else
		{
			Authenticate();
		}
	}

	public void Disconnect()
	{
		// Cleared first so that a following Connect starts a fresh transport connection instead of
		// only resending the password.
		mConnected = false;

		if (mConnectionId >= 0)
		{
			byte error;
			bool disconnected = NetworkTransport.Disconnect(NetworkCommonUNET.UdpSocket, mConnectionId, out error);
			NetworkError netError = NetworkCommonUNET.GetNetError(error);

			switch (netError)
			{
				case NetworkError.Ok:
				// WrongConnection is tolerated because the id may already be closed on the
				// transport side, for example after a DisconnectEvent.
				case NetworkError.WrongConnection:
					break;
				default:
					Log.Error("Error Disconnect from Server: {0}", new object[]
					{
						netError.ToString()
					});
					break;
			}
			mConnectionId = -1;
		}

		// Runs even without a connection id, so every path through Disconnect ends with no host
		// and the transport shut down.
		NetworkCommonUNET.ShutdownNetwork();
	}

	public NetworkError SendData(int _channel, byte[] _data)
	{
		byte error;
		// _channel is the NetConnectionRPC index 0 or 1 and is mapped to the transport channel id
		// through the Channels table; a failure is logged and returned, not retried.
		NetworkTransport.Send(NetworkCommonUNET.UdpSocket, mConnectionId, NetworkCommonUNET.Channels[_channel], _data, _data.Length, out error);
		NetworkError netError = NetworkCommonUNET.GetNetError(error);
		if (netError != NetworkError.Ok)
		{
			Log.Error("Error Server::SendData: {0}", new object[]
			{
				netError.ToString()
			});
		}
		return netError;
	}

	private void OnUpdate()
	{
		if (Steam.Network.IsClient)
		{
			if (NetworkCommonUNET.UdpSocket >= 0 && mConnectionId >= 0)
			{
				int hostId;
				int connectionId;
				int channelId;
				int receivedSize;
				byte error;
				NetworkError networkError;
				// Loops until Receive reports Nothing, so every queued event is handled this
				// frame. Each Receive overwrites bufferData, which is why a DataEvent is
				// dispatched before the next call.
				for (;;)
				{
					NetworkEventType networkEventType = NetworkTransport.Receive(out hostId, out connectionId, out channelId, bufferData, BUFFER_SIZE, out receivedSize, out error);
					networkError = NetworkCommonUNET.GetNetError(error);

					if (networkEventType == NetworkEventType.Nothing)
					{
						break;
					}

					if (networkError != NetworkError.Ok)
					{
						Log.Warning("Error receiving data. Event type: {0} - Error: {1}", new object[]
						{
						networkEventType.ToString(), networkError.ToString()
						});
					}

					switch (networkEventType)
					{
						case NetworkEventType.ConnectEvent:
							// Set before OnConnectedToServer and Authenticate so that a later
							// DisconnectEvent is reported as a drop rather than a failed attempt.
							mConnected = true;
							OnConnectedToServer();
							Authenticate();
							break;
						case NetworkEventType.DisconnectEvent:
							// A disconnect before any ConnectEvent means the connection attempt
							// itself failed.
							if (!mConnected)
							{
								Log.Out("Error connecting to Server: {0}", new object[]
								{
									networkError.ToString()
								});
								Steam.Network.ConnectionFailedEv(networkError.ToString());
							}
							else
							{
								Log.Out("Disconnected from Server: {0}", new object[]
								{
									networkError.ToString()
								});
								Steam.Network.DisconnectedFromServerEv(networkError.ToString());
							}
							// Disconnect removes the host, so the method returns instead of
							// calling Receive again.
							Disconnect();
							return;
						case NetworkEventType.DataEvent:
							// Data flagged with an error has already been logged above and is
							// dropped.
							if (networkError == NetworkError.Ok)
							{
								DataReceived(channelId, receivedSize, networkError);
							}
							break;
						case NetworkEventType.BroadcastEvent:
							Log.Out("GOT NetworkEventType.BroadcastEvent message error: {0}", new object[]
							{
								networkError.ToString()
							});
							break;
						default:
							Log.Error("Unknown message received: {0} Error type: {1}", new object[]
							{
								(byte) networkEventType, networkError.ToString()
							});
							break;
					}
				}
				return;
			}
		}
	}

	private void DataReceived(int _channelId, int _receivedSize, NetworkError _error)
	{
		// A zero-length read is discarded before any channel check.
		if (_receivedSize == 0)
		{
			Log.Out("Read 0 byte overridden data");
			return;
		}
		// GetChannelById maps the transport channel id back to the enum; an id not in the table
		// yields COUNT and falls through to the default branch.
		switch (NetworkCommonUNET.GetChannelById(_channelId))
		{
			case NetworkCommonUNET.EUnetChannels.AUTHENTICATION:
				// The server answers with a single byte: 0 when the password is refused and 1 when
				// it is accepted.
				if (bufferData[0] == 0)
				{
					Log.Out("Authentication refused");
					SingletonMonoBehaviour<ConnectionManager>.Instance.Net_InvalidPassword();
				}
				else
				{
					Log.Out("Got authenticated");
				}
				break;

			case NetworkCommonUNET.EUnetChannels.NETPACKAGE_CHANNEL0:
			case NetworkCommonUNET.EUnetChannels.NETPACKAGE_CHANNEL1:
				if (_receivedSize > 0)
				{
					using (ProfilerUsingFactory.Profile("ReceivedFromServer"))
					{
						// Net_DataReceivedClient gets the transport channel id and the shared
						// buffer, which the next Receive in OnUpdate overwrites.
						SingletonMonoBehaviour<ConnectionManager>.Instance.Net_DataReceivedClient(_channelId, bufferData, _receivedSize);
					}
				}
				break;
			default:
				Log.Out("Unknown package received");
				break;
		}
	}

	private void Authenticate()
	{
		byte[] array;
		if (!string.IsNullOrEmpty(mPassword))
		{
			// The array is sized by the UTF-8 byte count, not the character count, so multi-byte
			// characters fit; for example, a two-character password with one accented letter needs
			// three bytes.
			array = new byte[Encoding.UTF8.GetByteCount(mPassword)];
			Encoding.UTF8.GetBytes(mPassword, 0, mPassword.Length, array, 0);
		}
		else
		{
			// With no password, a single zero byte is sent instead of nothing, because the
			// server's DataReceived discards zero-length reads before it reaches the
			// authentication channel.
			array = new byte[1];
		}

		byte error;
		NetworkTransport.Send(NetworkCommonUNET.UdpSocket, mConnectionId, NetworkCommonUNET.GetChannelId(NetworkCommonUNET.EUnetChannels.AUTHENTICATION), array, array.Length, out error);
		NetworkError netError = NetworkCommonUNET.GetNetError(error);
		if (netError != NetworkError.Ok)
		{
			Log.Error("Error sending key {0}", new object[]
			{
				netError.ToString()
			});
		}
	}

	protected void OnConnectedToServer()
	{
		// One NetConnectionRPC per package channel, with indices 0 and 1, which SendData later
		// maps through the Channels table.
		INetConnection[] connections = new INetConnection[2];
		for (int i = 0; i < 2; i++)
		{
			connections[i] = new NetConnectionRPC(i, null, this);
		}
		SingletonMonoBehaviour<ConnectionManager>.Instance.SetConnectionToServer(connections);
	}

	/// <summary>
	/// Size of the single receive buffer passed to every Receive call.
	/// </summary>
	private const int BUFFER_SIZE = 32768;

	/// <summary>
	/// True from the ConnectEvent until Disconnect. It decides whether a DisconnectEvent is
	/// reported as a failed connection or a drop, and whether Connect only reauthenticates.
	/// </summary>
	private bool mConnected;

	private string mPassword;

	/// <summary>
	/// -1 means no connection; OnUpdate and Disconnect both check for it.
	/// </summary>
	private int mConnectionId = -1;

	private byte[] bufferData = new byte[BUFFER_SIZE];
}
