/*
 * Runs the server side of the UNET transport. StartServer opens the shared host through
 * NetworkCommonUNET, and OnUpdate, hooked to the Steam update event, drains transport events every
 * frame. Each connection gets a ClientStats entry, keyed by its connection id, that tracks its
 * EClientState and send counters. Without a password a new connection becomes Connected at once;
 * with one, it waits in Connecting until a matching password arrives on the authentication
 * channel, and the server answers with one byte. Only Connected clients reach ConnectionManager,
 * which learns of joins and leaves through OnPlayerConnected and OnPlayerDisconnected.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Types;

public class NetworkServerUNET : INetworkServer
{
	public NetworkServerUNET()
	{
		SingletonMonoBehaviour<Steam>.Instance.UpdateEv += new Steam.UpdateDelegate(this.OnUpdate);
	}

	public void InitCallbacks(bool _dedicated)
	{
	}

	public NetworkConnectionError StartServer(string _password)
	{
		// An empty password is stored as null, which Authenticate and DataReceived treat as no
		// password check.
		this.Password = ((!string.IsNullOrEmpty(_password)) ? _password : null);
		if (!NetworkCommonUNET.InitNetwork(true))
		{
			Log.Out("NetworkServerUNET InitNetwork failed");
			return NetworkConnectionError.CreateSocketOrThreadFailure;
		}
		Log.Out("NetworkServerUNET Started");
		return NetworkConnectionError.NoError;
	}

	public void StopServer()
	{
		if (NetworkCommonUNET.UdpSocket >= 0)
		{
			// Clients are closed at the transport without calling OnPlayerDisconnected, and then
			// the table is emptied.
			foreach (KeyValuePair<int, NetworkServerUNET.ClientStats> keyValuePair in this.Clients)
			{
				if (keyValuePair.Value.State != NetworkServerUNET.EClientState.Disconnected)
				{
					byte error;
					NetworkTransport.Disconnect(NetworkCommonUNET.UdpSocket, keyValuePair.Key, out error);
					keyValuePair.Value.State = NetworkServerUNET.EClientState.Disconnected;
				}
			}
			this.Clients.Clear();
		}
		NetworkCommonUNET.ShutdownNetwork();
		Log.Out("NetworkServerUNET Stopped");
	}

	public void DropClient(ClientInfo _clientInfo)
	{
		// The entry is kept but marked Disconnected, so later data from this id is rejected in
		// DataReceived and GetPing reports -1.
		if (this.Clients.ContainsKey(_clientInfo.unetConnectionId))
		{
			Log.Out("NetworkServerUNET Player with connectionId disconnected from server:" + _clientInfo.unetConnectionId);

			NetworkServerUNET.ClientStats stats = this.Clients[_clientInfo.unetConnectionId];
			Log.Out("Stats Size:{0}, Sent:{1}, BadSize:{2}, BadSent:{3}", new object[]
			{
				stats.SentSize,
				stats.SentCount,
				stats.BadSentSize,
				stats.BadSentCount
			});

			this.Clients[_clientInfo.unetConnectionId].State = NetworkServerUNET.EClientState.Disconnected;
			this.OnPlayerDisconnected(_clientInfo.unetConnectionId);
		}
		byte error;
		// The transport disconnect runs even for unknown ids; WrongConnection, returned when the
		// id is already closed, is not treated as an error.
		NetworkTransport.Disconnect(NetworkCommonUNET.UdpSocket, _clientInfo.unetConnectionId, out error);
		NetworkError netError = NetworkCommonUNET.GetNetError(error);
		switch (netError)
		{
			case NetworkError.Ok:
			case NetworkError.WrongConnection:
				break;
			default:
				Log.Error("Error Disconnect from Client: {0}", new object[]
				{
					netError.ToString()
				});
				break;
		}
	}

	/// <summary>
	/// _connectionId must already be in Clients. With a password set, any other key, null included,
	/// leaves the client in Connecting so it can send another attempt; otherwise the client becomes
	/// Connected and is handed to ConnectionManager.
	/// </summary>
	private bool Authenticate(int _connectionId, string _key)
	{
		if (this.Password != null)
		{
			if (_key != this.Password)
			{
				this.Clients[_connectionId].State = NetworkServerUNET.EClientState.Connecting;
				return false;
			}
		}
		this.Clients[_connectionId].State = NetworkServerUNET.EClientState.Connected;
		this.OnPlayerConnected(_connectionId);
		return true;
	}

	public NetworkError SendData(ClientInfo _cInfo, int _channel, byte[] _data)
	{
		byte error;
		// _channel is the package index 0 or 1, mapped through the Channels table. The indexer
		// below requires the connection to be in Clients.
		NetworkTransport.Send(NetworkCommonUNET.UdpSocket, _cInfo.unetConnectionId, NetworkCommonUNET.Channels[_channel], _data, _data.Length, out error);
		NetworkError netError = NetworkCommonUNET.GetNetError(error);
		NetworkServerUNET.ClientStats clientStats = this.Clients[_cInfo.unetConnectionId];
		if (netError != NetworkError.Ok)
		{
			Log.Error("Error sending ConnectionID {0} {1}", new object[]
			{
				_cInfo.unetConnectionId,
				netError.ToString()
			});
			// Failed sends are counted apart from good ones, and DropClient logs both totals.
			clientStats.BadSentSize += _data.Length;
			clientStats.BadSentCount++;
		}
		else
		{
			clientStats.SentSize += _data.Length;
			clientStats.SentCount++;
		}
		return netError;
	}

	private void OnUpdate()
	{
		if (Steam.Network.IsServer)
		{
			if (NetworkCommonUNET.UdpSocket >= 0)
			{
				int hostId;
				int connectionId;
				int channelId;
				int receivedSize;
				byte error;
				NetworkError networkError;
				// Loops until Receive reports Nothing, handling every queued event this frame.
				// Unlike the client, it keeps going after a disconnect because other connections
				// stay open.
				for (;;)
				{
					// 32768 is the length of bufferData. Each Receive overwrites it, so a
					// DataEvent is handled before the next call.
					NetworkEventType networkEventType = NetworkTransport.Receive(out hostId, out connectionId, out channelId, this.bufferData, 32768, out receivedSize, out error);
					networkError = NetworkCommonUNET.GetNetError(error);
					if (networkEventType == NetworkEventType.Nothing)
					{
						break;
					}
					if (networkError != NetworkError.Ok)
					{
						Log.Warning("Error receiving data from connectionID {0}. Event type: {1} - Error: {2}", new object[]
						{
						connectionId, networkEventType.ToString(), networkError.ToString()
						});
					}
					switch (networkEventType)
					{
						case NetworkEventType.ConnectEvent:
							Log.Out("Connected ConnectionID:{0} Error: {1}", new object[]
							{
								connectionId,
								networkError.ToString()
							});
							// A new entry starts in the enum's default state, Disconnected, until
							// Authenticate sets Connecting or Connected; a reused connection id
							// replaces any old entry.
							this.Clients[connectionId] = new NetworkServerUNET.ClientStats();
							// Passing null works as the password check: with no password the
							// client is accepted at once, and with one it is held in Connecting
							// until its password message arrives.
							this.Authenticate(connectionId, null);
							break;
						case NetworkEventType.DisconnectEvent:
							if (this.Clients.ContainsKey(connectionId))
							{
								Log.Out("Disconnected ConnectionID:{0} Error: {1}", new object[]
								{
									connectionId,
									networkError.ToString()
								});
								this.Clients[connectionId].State = NetworkServerUNET.EClientState.Disconnected;
							}
							else
							{
								Log.Out("Invalid client Disconnected ConnectionID:{0}. Error: {1}", new object[]
								{
									connectionId,
									networkError.ToString()
								});
							}
							// The event's host id is used to close the connection on the transport
							// side; WrongConnection is expected if it is already gone.
							NetworkTransport.Disconnect(hostId, connectionId, out error);
							networkError = NetworkCommonUNET.GetNetError(error);
							switch (networkError)
							{
								case NetworkError.Ok:
								case NetworkError.WrongConnection:
									break;
								default:
									Log.Warning("Error disconnecting from connectionID {0}. Error: {1}", new object[]
									{
										connectionId,
										networkError.ToString()
									});
									break;
							}
							// Runs whether or not the id was known; OnPlayerDisconnected does
							// nothing when ConnectionManager returns no ClientInfo for it.
							this.OnPlayerDisconnected(connectionId);
							break;
						case NetworkEventType.DataEvent:
							if (networkError == NetworkError.Ok)
							{
								this.DataReceived(connectionId, channelId, receivedSize, networkError);
							}
							break;
						case NetworkEventType.BroadcastEvent:
							Log.Out("BroadcastEvent ConnectionID:{0}. Error: {1}", new object[]
							{
								connectionId,
								networkError.ToString()
							});
							break;
						default:
							Log.Error("Unknown message received: {0} from connectionID {1}. Error type: {2}", new object[]
							{
								(byte)networkEventType, connectionId, networkError.ToString()
							});
							break;
					}
				}
				return;
			}
		}
	}

	private void DataReceived(int _connectionId, int _channelId, int _receivedSize, NetworkError _error)
	{
		// Data from ids never seen or already marked Disconnected is ignored, as are zero-length
		// reads.
		if (!this.Clients.ContainsKey(_connectionId) || this.Clients[_connectionId].State == NetworkServerUNET.EClientState.Disconnected)
		{
			Log.Out("Read overridden data from invalid connectionID: " + _connectionId);
			return;
		}
		if (_receivedSize == 0)
		{
			Log.Out("Read 0 byte overridden data from connectionID: " + _connectionId);
			return;
		}
		switch (NetworkCommonUNET.GetChannelById(_channelId))
		{
			case NetworkCommonUNET.EUnetChannels.AUTHENTICATION:
			{
				byte b;
				// The whole payload is decoded as UTF-8 and compared exactly with the stored
				// password.
				string text = Encoding.UTF8.GetString(this.bufferData, 0, _receivedSize);
				// Only a client still in Connecting under a password is checked. A repeat message
				// after acceptance, or any message when there is no password, falls to the else
				// branch and is simply told it passed.
				if (this.Password != null && this.Clients[_connectionId].State == NetworkServerUNET.EClientState.Connecting)
				{
					Log.Out(string.Format("ConnectionID: {0} Password: {1}", _connectionId.ToString(), (!(text == this.Password)) ? "NotMatch" : "Match"));
					if (this.Authenticate(_connectionId, text))
					{
						// The reply is one byte: bufferPassedData holds 1 and bufferErrorData
						// holds 0, which the client reads from the first byte of its buffer.
						NetworkTransport.Send(NetworkCommonUNET.UdpSocket, _connectionId, NetworkCommonUNET.GetChannelId(NetworkCommonUNET.EUnetChannels.AUTHENTICATION), this.bufferPassedData, 1, out b);
					}
					else
					{
						NetworkTransport.Send(NetworkCommonUNET.UdpSocket, _connectionId, NetworkCommonUNET.GetChannelId(NetworkCommonUNET.EUnetChannels.AUTHENTICATION), this.bufferErrorData, 1, out b);
					}
					if (NetworkCommonUNET.GetNetError(b) != NetworkError.Ok)
					{
						Log.Error("Error sending ConnectionID {0} {1}", new object[]
						{
							_connectionId,
							NetworkCommonUNET.GetNetError(b).ToString()
						});
					}
				}
				else
				{
					// For example, with no password the client sends a single zero byte. Its
					// connection was already made Connected at the ConnectEvent, so it lands here
					// and gets 1 back.
					NetworkTransport.Send(NetworkCommonUNET.UdpSocket, _connectionId, NetworkCommonUNET.GetChannelId(NetworkCommonUNET.EUnetChannels.AUTHENTICATION), this.bufferPassedData, 1, out b);
					if (NetworkCommonUNET.GetNetError(b) != NetworkError.Ok)
					{
						Log.Error("Error sending ConnectionID {0} {1}", new object[]
						{
							_connectionId,
							NetworkCommonUNET.GetNetError(b).ToString()
						});
					}
				}
				break;
			}
			case NetworkCommonUNET.EUnetChannels.NETPACKAGE_CHANNEL0:
			case NetworkCommonUNET.EUnetChannels.NETPACKAGE_CHANNEL1:
				// Package data is passed on only once the client is Connected, so a client still
				// waiting on its password cannot deliver game packets.
				if (this.Clients[_connectionId].State == NetworkServerUNET.EClientState.Connected)
				{
					if (_receivedSize > 0)
					{
						using (ProfilerUsingFactory.Profile("ReceivedFromClient"))
						{
							ClientInfo clientInfo = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForUnetConnectionId(_connectionId);
							// ConnectionManager gets the transport channel id and the shared
							// buffer, which the next Receive overwrites.
							SingletonMonoBehaviour<ConnectionManager>.Instance.Net_DataReceivedServer(clientInfo, _channelId, this.bufferData, _receivedSize);
						}
					}
				}
				else
				{
					Log.Out("Received data when not connected: {0}" + _connectionId);
				}
				break;
			default:
				Log.Out("Read unknown overridden data channel ConnectionID: " + _connectionId);
				break;
		}
	}

	public string GetIP(ClientInfo _cInfo)
	{
		if (this.Clients.ContainsKey(_cInfo.unetConnectionId))
		{
			string address;
			int port;
			NetworkID networkID;
			NodeID nodeID;
			byte error;
			// Asks the transport for the remote address; an unknown id or a failed call ends in an
			// empty string.
			NetworkTransport.GetConnectionInfo(NetworkCommonUNET.UdpSocket, _cInfo.unetConnectionId, out address, out port, out networkID, out nodeID, out error);
			if (NetworkCommonUNET.GetNetError(error) == NetworkError.Ok)
			{
				return address;
			}
			Log.Warning("Unable to retrieve IP from ConnectionID {0}", new object[]
			{
				_cInfo.ToString()
			});
		}
		else
		{
			Log.Warning("No Dictionary Element found for ConnectionID {0}", new object[]
			{
				_cInfo.ToString()
			});
		}
		return string.Empty;
	}

	public int GetPing(ClientInfo _cInfo)
	{
		if (this.Clients.ContainsKey(_cInfo.unetConnectionId))
		{
			if (this.Clients[_cInfo.unetConnectionId].State != NetworkServerUNET.EClientState.Disconnected)
			{
				byte error;
				// Returns the transport's current round-trip time; -1 is returned for an unknown
				// id, a disconnected client or a failed lookup.
				int currentRtt = NetworkTransport.GetCurrentRtt(NetworkCommonUNET.UdpSocket, _cInfo.unetConnectionId, out error);
				if (NetworkCommonUNET.GetNetError(error) == NetworkError.Ok)
				{
					return currentRtt;
				}
				Log.Warning("Unable to retrieve Ping from ConnectionID {0}", new object[]
				{
					_cInfo.ToString()
				});
				return -1;
			}
		}
		Log.Warning("No Dictionary Element or Disconnected found for ConnectionID {0}", new object[]
		{
			_cInfo.ToString()
		});
		return -1;
	}

	protected void OnPlayerConnected(int _connectionId)
	{
		ClientInfo clientInfo = new ClientInfo();
		clientInfo.unetConnectionId = _connectionId;
		clientInfo.network = this;
		// Two NetConnectionRPC objects, one per package channel index, with this server stored as
		// the ClientInfo's network.
		clientInfo.netConnection = new INetConnection[2];
		for (int i = 0; i < 2; i++)
		{
			clientInfo.netConnection[i] = new NetConnectionRPC(i, clientInfo, null);
		}
		// The client is added before Net_PlayerConnected is raised.
		SingletonMonoBehaviour<ConnectionManager>.Instance.AddClient(clientInfo);
		SingletonMonoBehaviour<ConnectionManager>.Instance.Net_PlayerConnected(clientInfo);
	}

	protected void OnPlayerDisconnected(int _connectionId)
	{
		ClientInfo clientInfo = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForUnetConnectionId(_connectionId);
		if (clientInfo != null)
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.Net_PlayerDisconnected(clientInfo);
		}
	}

	/// <summary>
	/// Null when the server runs without a password.
	/// </summary>
	private string Password;

	/// <summary>
	/// Keyed by transport connection id; entries stay after a disconnect and are removed only by
	/// StopServer.
	/// </summary>
	private Dictionary<int, NetworkServerUNET.ClientStats> Clients = new Dictionary<int, NetworkServerUNET.ClientStats>();

	private byte[] bufferData = new byte[32768];

	/// <summary>
	/// Authentication replies: 1 means accepted and 0 means refused.
	/// </summary>
	private byte[] bufferPassedData = new byte[] { 1 };

	private byte[] bufferErrorData = new byte[1];

	private enum EClientState
	{
		/// <summary>
		/// First member, so it is also the state of a newly created ClientStats.
		/// </summary>
		Disconnected,
		Connecting,
		Connected
	}

	private class ClientStats
	{
		public NetworkServerUNET.EClientState State;

		/// <summary>
		/// Byte and message totals for sends that succeeded and sends that failed, written by
		/// SendData and logged by DropClient.
		/// </summary>
		public long SentSize;

		public int SentCount;

		public long BadSentSize;

		public int BadSentCount;
	}
}
