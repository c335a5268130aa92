// Stands in for the engine's transport layer (UnityEngine.Networking.NetworkTransport): real UDP datagrams between hosts bound to 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
	public static class NetworkTransport
	{
		// The first byte of every datagram says what it is.
		private const byte msgConnect = 1;
		private const byte msgAccept = 2;
		private const byte msgData = 3;
		private const byte msgDisconnect = 4;
		private const byte msgPing = 5;
		private const byte msgPong = 6;

		private const long resendMs = 500;
		private const long pingMs = 1000;

		private class Connection
		{
			public int Id;
			public IPEndPoint Remote;
			public bool Connected;
			public int Attempts;
			public long LastSent;
			public long LastHeard;
			public long LastPing;
			public int Rtt;
		}

		private class NetEvent
		{
			public NetworkEventType Type;
			public int ConnectionId;
			public int Channel;
			public byte[] Data;
			public NetworkError Error;
		}

		private class Host
		{
			public Socket Socket;
			public HostTopology Topology;
			public Dictionary<int, Connection> Connections = new Dictionary<int, Connection>();
			public Queue<NetEvent> Events = new Queue<NetEvent>();
			public int NextConnectionId = 1;
		}

		private static readonly object sync = new object();
		private static readonly Dictionary<int, Host> hosts = new Dictionary<int, Host>();
		private static readonly Stopwatch clock = Stopwatch.StartNew();
		private static readonly byte[] receiveBuffer = new byte[65536];
		private static int nextHostId;

		public static void Init()
		{
		}

		/// <summary>
		/// Both Init overloads do nothing and ignore the configuration, so every other call here
		/// works without them, unlike Unity, where Init must come before any other transport call.
		/// </summary>
		public static void Init(GlobalConfig _config)
		{
		}

		public static void Shutdown()
		{
			lock (sync)
			{
				foreach (int hostId in new List<int>(hosts.Keys))
				{
					RemoveHost(hostId);
				}
			}
		}

		public static int AddHost(HostTopology _topology, int _port = 0)
		{
			lock (sync)
			{
				Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				try
				{
					socket.ReceiveBufferSize = 1 << 22;
					socket.Bind(new IPEndPoint(IPAddress.Loopback, _port));
				}
				catch (SocketException e)
				{
					socket.Close();
					Debug.LogError("NetworkTransport.AddHost: cannot open port " + _port + ": " + e.Message);
					return -1;
				}
				int hostId = nextHostId++;
				hosts[hostId] = new Host { Socket = socket, Topology = _topology };
				return hostId;
			}
		}

		public static bool RemoveHost(int _hostId)
		{
			lock (sync)
			{
				if (!hosts.TryGetValue(_hostId, out Host host))
				{
					return false;
				}
				foreach (Connection connection in host.Connections.Values)
				{
					sendTo(host, connection, new byte[] { msgDisconnect });
				}
				host.Socket.Close();
				hosts.Remove(_hostId);
				return true;
			}
		}

		public static int Connect(int _hostId, string _address, int _port, int _exceptionConnectionId, out byte _error)
		{
			lock (sync)
			{
				if (!hosts.TryGetValue(_hostId, out Host host))
				{
					_error = (byte)NetworkError.WrongHost;
					return 0;
				}
				// Only this machine's loopback is reachable here.
				if (_address != "127.0.0.1" && !string.Equals(_address, "localhost", StringComparison.OrdinalIgnoreCase))
				{
					_error = (byte)NetworkError.DNSFailure;
					return 0;
				}
				if (host.Connections.Count >= host.Topology.MaxDefaultConnections)
				{
					_error = (byte)NetworkError.NoResources;
					return 0;
				}
				Connection connection = addConnection(host, new IPEndPoint(IPAddress.Loopback, _port), false);
				connection.Attempts = 1;
				sendTo(host, connection, new byte[] { msgConnect });
				_error = (byte)NetworkError.Ok;
				return connection.Id;
			}
		}

		public static bool Disconnect(int _hostId, int _connectionId, out byte _error)
		{
			lock (sync)
			{
				Connection connection = find(_hostId, _connectionId, out Host host, out _error);
				if (connection == null)
				{
					return false;
				}
				sendTo(host, connection, new byte[] { msgDisconnect });
				host.Connections.Remove(_connectionId);
				return true;
			}
		}

		public static bool Send(int _hostId, int _connectionId, int _channelId, byte[] _buffer, int _size, out byte _error)
		{
			lock (sync)
			{
				Connection connection = find(_hostId, _connectionId, out Host host, out _error);
				if (connection == null)
				{
					return false;
				}
				if (!connection.Connected)
				{
					_error = (byte)NetworkError.WrongConnection;
					return false;
				}
				if (_channelId < 0 || _channelId >= host.Topology.DefaultConfig.Channels.Count)
				{
					_error = (byte)NetworkError.WrongChannel;
					return false;
				}
				if (_size < 0 || _size > _buffer.Length || _size > 65000)
				{
					_error = (byte)NetworkError.MessageToLong;
					return false;
				}
				// Every channel goes out as one plain UDP datagram, whatever its QosType: nothing
				// is resent, ordered or split. The cap is 65000 bytes rather than the configured
				// PacketSize. Unity, by contrast, honors reliable, sequenced and fragmented
				// channels.
				byte[] datagram = new byte[_size + 2];
				datagram[0] = msgData;
				datagram[1] = (byte)_channelId;
				Buffer.BlockCopy(_buffer, 0, datagram, 2, _size);
				if (!sendTo(host, connection, datagram))
				{
					_error = (byte)NetworkError.NoResources;
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Reading datagrams, connect resends, pings and timeouts all happen only inside this call,
		/// so a host that is never polled never times out or answers pings, whereas Unity's
		/// transport does this work on its own thread.
		/// </summary>
		public static NetworkEventType Receive(out int _hostId, out int _connectionId, out int _channelId, byte[] _buffer, int _bufferSize, out int _receivedSize, out byte _error)
		{
			lock (sync)
			{
				foreach (Host host in hosts.Values)
				{
					pump(host);
				}
				foreach (KeyValuePair<int, Host> pair in hosts)
				{
					if (pair.Value.Events.Count > 0)
					{
						NetEvent ev = pair.Value.Events.Dequeue();
						_hostId = pair.Key;
						_connectionId = ev.ConnectionId;
						_channelId = ev.Channel;
						_receivedSize = 0;
						_error = (byte)ev.Error;
						if (ev.Data != null)
						{
							_receivedSize = ev.Data.Length;
							if (ev.Data.Length > _bufferSize || ev.Data.Length > _buffer.Length)
							{
								_error = (byte)NetworkError.MessageToLong;
							}
							else
							{
								Buffer.BlockCopy(ev.Data, 0, _buffer, 0, ev.Data.Length);
							}
						}
						return ev.Type;
					}
				}
				_hostId = -1;
				_connectionId = 0;
				_channelId = 0;
				_receivedSize = 0;
				_error = (byte)NetworkError.Ok;
				return NetworkEventType.Nothing;
			}
		}

		public static void GetConnectionInfo(int _hostId, int _connectionId, out string _address, out int _port, out NetworkID _network, out NodeID _dstNode, out byte _error)
		{
			lock (sync)
			{
				Connection connection = find(_hostId, _connectionId, out Host host, out _error);
				_address = connection != null ? connection.Remote.Address.ToString() : string.Empty;
				_port = connection != null ? connection.Remote.Port : 0;
				_network = NetworkID.Invalid;
				_dstNode = NodeID.Invalid;
			}
		}

		public static int GetCurrentRtt(int _hostId, int _connectionId, out byte _error)
		{
			lock (sync)
			{
				Connection connection = find(_hostId, _connectionId, out Host host, out _error);
				return connection != null ? connection.Rtt : 0;
			}
		}

		private static Connection find(int _hostId, int _connectionId, out Host _host, out byte _error)
		{
			if (!hosts.TryGetValue(_hostId, out _host))
			{
				_error = (byte)NetworkError.WrongHost;
				return null;
			}
			if (!_host.Connections.TryGetValue(_connectionId, out Connection connection))
			{
				_error = (byte)NetworkError.WrongConnection;
				return null;
			}
			_error = (byte)NetworkError.Ok;
			return connection;
		}

		private static Connection addConnection(Host _host, IPEndPoint _remote, bool _connected)
		{
			long now = clock.ElapsedMilliseconds;
			Connection connection = new Connection { Id = _host.NextConnectionId++, Remote = _remote, Connected = _connected, LastHeard = now, LastPing = now };
			_host.Connections[connection.Id] = connection;
			return connection;
		}

		private static bool sendTo(Host _host, Connection _connection, byte[] _datagram)
		{
			_connection.LastSent = clock.ElapsedMilliseconds;
			return sendTo(_host, _connection.Remote, _datagram);
		}

		private static bool sendTo(Host _host, EndPoint _remote, byte[] _datagram)
		{
			try
			{
				return _host.Socket.SendTo(_datagram, _remote) == _datagram.Length;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		private static void drop(Host _host, Connection _connection, NetworkError _error)
		{
			_host.Connections.Remove(_connection.Id);
			_host.Events.Enqueue(new NetEvent { Type = NetworkEventType.DisconnectEvent, ConnectionId = _connection.Id, Error = _error });
		}

		// Reads every waiting datagram into events, then resends connects, pings and times out silent peers.
		private static void pump(Host _host)
		{
			long now = clock.ElapsedMilliseconds;
			while (_host.Socket.Available > 0)
			{
				EndPoint from = new IPEndPoint(IPAddress.Loopback, 0);
				int size;
				try
				{
					size = _host.Socket.ReceiveFrom(receiveBuffer, ref from);
				}
				catch (SocketException)
				{
					continue;
				}
				if (size > 0)
				{
					handle(_host, (IPEndPoint)from, size, now);
				}
			}
			// Of the connection settings only DisconnectTimeout and MaxConnectionAttempt take
			// effect here, and the resend and ping intervals are fixed at 500 and 1000 ms, whereas
			// Unity reads its connect and ping timing from the connection configuration.
			ConnectionConfig config = _host.Topology.DefaultConfig;
			foreach (Connection connection in new List<Connection>(_host.Connections.Values))
			{
				if (!connection.Connected)
				{
					if (now - connection.LastSent < resendMs)
					{
						continue;
					}
					if (connection.Attempts >= config.MaxConnectionAttempt)
					{
						drop(_host, connection, NetworkError.Timeout);
						continue;
					}
					connection.Attempts++;
					sendTo(_host, connection, new byte[] { msgConnect });
				}
				else if (now - connection.LastHeard > config.DisconnectTimeout)
				{
					drop(_host, connection, NetworkError.Timeout);
				}
				else if (now - connection.LastPing >= pingMs)
				{
					connection.LastPing = now;
					byte[] ping = new byte[9];
					ping[0] = msgPing;
					BitConverter.GetBytes(now).CopyTo(ping, 1);
					sendTo(_host, connection, ping);
				}
			}
		}

		private static void handle(Host _host, IPEndPoint _from, int _size, long _now)
		{
			Connection connection = null;
			foreach (Connection c in _host.Connections.Values)
			{
				if (c.Remote.Equals(_from))
				{
					connection = c;
					break;
				}
			}
			if (connection != null)
			{
				connection.LastHeard = _now;
			}
			switch (receiveBuffer[0])
			{
				case msgConnect:
					if (connection == null)
					{
						if (_host.Connections.Count >= _host.Topology.MaxDefaultConnections)
						{
							sendTo(_host, _from, new byte[] { msgDisconnect });
							return;
						}
						connection = addConnection(_host, _from, true);
						_host.Events.Enqueue(new NetEvent { Type = NetworkEventType.ConnectEvent, ConnectionId = connection.Id });
					}
					// A repeated connect (our accept was late) is answered again.
					if (connection.Connected)
					{
						sendTo(_host, connection, new byte[] { msgAccept });
					}
					break;
				case msgAccept:
					if (connection != null && !connection.Connected)
					{
						connection.Connected = true;
						connection.Rtt = (int)(_now - connection.LastSent);
						_host.Events.Enqueue(new NetEvent { Type = NetworkEventType.ConnectEvent, ConnectionId = connection.Id });
					}
					break;
				case msgData:
					if (connection != null && connection.Connected && _size >= 2)
					{
						byte[] data = new byte[_size - 2];
						Buffer.BlockCopy(receiveBuffer, 2, data, 0, data.Length);
						_host.Events.Enqueue(new NetEvent { Type = NetworkEventType.DataEvent, ConnectionId = connection.Id, Channel = receiveBuffer[1], Data = data });
					}
					break;
				case msgDisconnect:
					if (connection != null)
					{
						// A peer that refuses our connect is full.
						drop(_host, connection, connection.Connected ? NetworkError.Ok : NetworkError.NoResources);
					}
					break;
				case msgPing:
					if (connection != null && _size == 9)
					{
						receiveBuffer[0] = msgPong;
						sendTo(_host, _from, new ArraySegment<byte>(receiveBuffer, 0, 9).ToArray());
					}
					break;
				case msgPong:
					if (connection != null && _size == 9)
					{
						connection.Rtt = (int)(_now - BitConverter.ToInt64(receiveBuffer, 1));
					}
					break;
			}
		}
	}
}
