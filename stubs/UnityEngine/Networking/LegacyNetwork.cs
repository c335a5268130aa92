// Stands in for the engine's legacy networking (UnityEngine.Network, NetworkView...): a server starts but nobody ever joins; connecting out fails; no RPC is delivered.
using System;

namespace UnityEngine
{
	public enum NetworkConnectionError
	{
		InternalDirectConnectFailed = -5,
		EmptyConnectTarget = -4,
		IncorrectParameters = -3,
		CreateSocketOrThreadFailure = -2,
		AlreadyConnectedToAnotherServer = -1,
		NoError = 0,
		ConnectionFailed = 15,
		AlreadyConnectedToServer = 16,
		TooManyConnectedPlayers = 18,
		RSAPublicKeyMismatch = 21,
		ConnectionBanned = 22,
		InvalidPassword = 23
	}

	public enum NetworkDisconnection
	{
		LostConnection = 11,
		Disconnected = 19
	}

	public enum RPCMode
	{
		Server,
		Others,
		All,
		OthersBuffered = 5,
		AllBuffered = 6
	}

	public struct NetworkPlayer : IEquatable<NetworkPlayer>
	{
		internal int index;

		// No peer is ever connected, so no player has an address.
		public string ipAddress
		{
			get
			{
				return string.Empty;
			}
		}

		public bool Equals(NetworkPlayer _other)
		{
			return index == _other.index;
		}

		public override bool Equals(object _other)
		{
			return _other is NetworkPlayer && Equals((NetworkPlayer)_other);
		}

		public override int GetHashCode()
		{
			return index;
		}

		public override string ToString()
		{
			return index.ToString();
		}

		public static bool operator ==(NetworkPlayer _a, NetworkPlayer _b)
		{
			return _a.index == _b.index;
		}

		public static bool operator !=(NetworkPlayer _a, NetworkPlayer _b)
		{
			return _a.index != _b.index;
		}
	}

	public struct NetworkMessageInfo
	{
		public NetworkPlayer sender;
	}

	public class NetworkView : Behaviour
	{
		public void RPC(string _name, RPCMode _mode, params object[] _args)
		{
		}

		public void RPC(string _name, NetworkPlayer _target, params object[] _args)
		{
		}
	}

	public static class Network
	{
		private static bool server;

		public static string incomingPassword = string.Empty;

		public static bool isServer
		{
			get
			{
				return server;
			}
		}

		// Connecting out never succeeds here, so this is never a client.
		public static bool isClient
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// All three arguments are ignored and no socket is opened: this always returns NoError and
		/// only sets the server flag, whereas Unity binds the port and can fail.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int _connections, int _listenPort, bool _useNat)
		{
			server = true;
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string _ip, int _port)
		{
			return Connect(_ip, _port, string.Empty);
		}

		/// <summary>
		/// This fails at once without sending anything, whereas Unity returns NoError for a valid
		/// target and reports a failed attempt later through OnFailedToConnect.
		/// </summary>
		public static NetworkConnectionError Connect(string _ip, int _port, string _password)
		{
			return string.IsNullOrEmpty(_ip) ? NetworkConnectionError.EmptyConnectTarget : NetworkConnectionError.ConnectionFailed;
		}

		public static void Disconnect(int _timeout)
		{
			server = false;
		}

		public static void CloseConnection(NetworkPlayer _target, bool _sendDisconnectionNotification)
		{
		}

		public static void RemoveRPCs(NetworkPlayer _player)
		{
		}

		public static int GetAveragePing(NetworkPlayer _player)
		{
			return -1;
		}
	}
}
