using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Moves packages between this process and the others. A server keeps the connected clients
/// and their package channels; a client keeps its channels to the server. Each frame the
/// packages that arrived are handed to the game (ProcessPackage with the world and the
/// GameManager as INetConnectionCallbacks) and the packages queued to send are flushed.
/// </summary>
public class ConnectionManager : SingletonMonoBehaviour<ConnectionManager>
{
	private const float cClientInfoInterval = 2f;

	public GameServerInfo LastGameServerInfo;

	private readonly ClientInfoCollection clients = new ClientInfoCollection();

	private INetConnection[] connectionToServer;

	// Given to each client as it connects; a client keeps the one the server gave it.
	private int nextClientId = 1;

	private int clientId = -1;

	private float clientInfoTimer;

	private AuthenticationClient authClient;

	public bool IsServer
	{
		get
		{
			return Steam.Network.IsServer;
		}
	}

	public void Connect(GameServerInfo _gsi)
	{
		LastGameServerInfo = _gsi;
		Log.Out("NET: connecting to " + _gsi);
		Steam.Network.Connect(_gsi);
	}

	// Leaves the server or stops the servers, dropping every connection.
	public void Disconnect()
	{
		if (connectionToServer != null)
		{
			disconnect(connectionToServer);
			connectionToServer = null;
		}
		// Each client leaves the game as it would on its own (its player is saved and unloaded).
		foreach (ClientInfo cInfo in clients.List.ToArray())
		{
			Net_PlayerDisconnected(cInfo);
		}
		clientId = -1;
		Steam.Network.Disconnect();
	}

	public void SetConnectionToServer(INetConnection[] _connections)
	{
		connectionToServer = _connections;
		Log.Out("NET: connected to the server");
	}

	// The server has let this client in: it says who it is and asks to enter the game.
	public void ClientId(int _id)
	{
		clientId = _id;
		Log.Out("NET: client id " + _id);
		if (authClient == null)
		{
			authClient = new AuthenticationClient();
		}
		SendToServer(new NetPackagePlayerLogin(authClient.GetAuthTicket()), false);
		SendToServer(new NetPackageRequestToEnterGame(), false);
	}

	// On a server the package is handled here at once.
	public void SendToServer(NetPackage _package, bool _onlyClientsAttachedToAnEntity)
	{
		if (IsServer)
		{
			_package.ProcessPackage(GameManager.Instance != null ? GameManager.Instance.World : null, GameManager.Instance as INetConnectionCallbacks);
		}
		else if (connectionToServer != null)
		{
			connectionToServer[_package.Channel].AddToSendQueue(_package);
		}
	}

	// Sends to every client that no filter excludes.
	public void SendPackage(NetPackage _package, IPackageDestinationFilter[] _filters)
	{
		foreach (ClientInfo cInfo in clients.List)
		{
			if (Array.TrueForAll(_filters, _filter => !_filter.Exclude(cInfo)))
			{
				cInfo.SendPackage(_package);
			}
		}
	}

	public void AddClient(ClientInfo _cInfo)
	{
		clients.Add(_cInfo);
	}

	public void DisconnectClient(ClientInfo _cInfo)
	{
		_cInfo.network.DropClient(_cInfo);
		Net_PlayerDisconnected(_cInfo);
	}

	public ClientInfo GetClientInfoForEntityId(int _entityId)
	{
		return clients.ByEntityId(_entityId);
	}

	public ClientInfo GetClientInfoForPlayerId(string _playerId)
	{
		return clients.ByPlayerId(_playerId);
	}

	public ClientInfo GetClientInfoForNetworkPlayer(NetworkPlayer _networkPlayer)
	{
		return clients.ByNetworkPlayer(_networkPlayer);
	}

	public ClientInfo GetClientInfoForSteamId(CSteamID _steamId)
	{
		return clients.BySteamId(_steamId);
	}

	public ClientInfo GetClientInfoForUnetConnectionId(int _connectionId)
	{
		return clients.ByUnetConnectionId(_connectionId);
	}

	// By entity id, player id or player name (any case).
	public ClientInfo GetClientInfoForNameOrId(string _nameOrId)
	{
		int entityId;
		ClientInfo cInfo = int.TryParse(_nameOrId, out entityId) ? clients.ByEntityId(entityId) : null;
		if (cInfo == null)
		{
			cInfo = clients.ByPlayerId(_nameOrId);
		}
		if (cInfo == null)
		{
			cInfo = clients.List.Find(_c => string.Equals(_c.playerName, _nameOrId, StringComparison.OrdinalIgnoreCase));
		}
		return cInfo;
	}

	public void Net_PlayerConnected(ClientInfo _cInfo)
	{
		_cInfo.ip = _cInfo.network.GetIP(_cInfo);
		Log.Out("NET: client connected from " + _cInfo.ip);
		_cInfo.SendPackage(new NetPackageClientId(nextClientId++));
	}

	public void Net_PlayerDisconnected(ClientInfo _cInfo)
	{
		if (_cInfo == null || !clients.Contains(_cInfo))
		{
			return;
		}
		Log.Out("NET: client disconnected: " + _cInfo);
		clients.Remove(_cInfo);
		disconnect(_cInfo.netConnection);
		INetConnectionCallbacks callbacks = GameManager.Instance as INetConnectionCallbacks;
		if (callbacks != null)
		{
			callbacks.PlayerDisconnected(_cInfo);
		}
	}

	public void Net_DataReceivedServer(ClientInfo _cInfo, int _channel, byte[] _data, int _size)
	{
		if (_cInfo != null)
		{
			_cInfo.netConnection[_channel].AppendToReaderStream(_data, _size);
		}
	}

	public void Net_DataReceivedClient(int _channel, byte[] _data, int _size)
	{
		if (connectionToServer != null)
		{
			connectionToServer[_channel].AppendToReaderStream(_data, _size);
		}
	}

	public void Net_InvalidPassword()
	{
		Steam.Network.InvalidPasswordEv();
	}

	public void Net_ConnectionFailed(string _reason)
	{
		Steam.Network.ConnectionFailedEv(_reason);
	}

	// A console command a client sent: run for it, the output goes back to it.
	public void ServerConsoleCommand(ClientInfo _sender, string _cmd)
	{
		List<string> lines = SingletonMonoBehaviour<SdtdConsole>.Instance.ExecuteSync(_cmd, _sender);
		_sender.SendPackage(new NetPackageConsoleCmdClient(lines, false));
	}

	protected void Update()
	{
		World world = GameManager.Instance != null ? GameManager.Instance.World : null;
		if (IsServer)
		{
			foreach (ClientInfo cInfo in clients.List.ToArray())
			{
				if (Array.Exists(cInfo.netConnection, _c => _c.IsDisconnected()))
				{
					DisconnectClient(cInfo);
					continue;
				}
				process(cInfo.netConnection, NetPackageDirection.ToClient);
			}
			clientInfoTimer -= Time.deltaTime;
			if (clientInfoTimer <= 0f && world != null && clients.Count > 0)
			{
				clientInfoTimer = cClientInfoInterval;
				foreach (ClientInfo cInfo in clients.List)
				{
					cInfo.ping = cInfo.network.GetPing(cInfo);
				}
				SendPackage(new NetPackageClientInfo(world, clients.List), new IPackageDestinationFilter[] { new PackageDestinationAttachedToEntity() });
			}
			foreach (ClientInfo cInfo in clients.List)
			{
				flush(cInfo.netConnection);
			}
		}
		else if (connectionToServer != null)
		{
			if (Array.Exists(connectionToServer, _c => _c.IsDisconnected()))
			{
				Steam.Network.DisconnectedFromServerEv("connection closed");
				return;
			}
			process(connectionToServer, NetPackageDirection.ToServer);
			if (connectionToServer != null)
			{
				flush(connectionToServer);
			}
		}
	}

	// Hands the packages that arrived to the game, leaving out those not meant for this end. Each
	// gets the world as the packages before it left it (a client's world comes with a package).
	private void process(INetConnection[] _connections, NetPackageDirection _notHere)
	{
		foreach (INetConnection connection in _connections)
		{
			foreach (NetPackage package in connection.GetPackages())
			{
				// A client dropped by one of its packages (kicked) is not heard any further.
				if (connection.IsDisconnected())
				{
					break;
				}
				if (package.GetPackageDirection() == _notHere)
				{
					Log.Warning("NET: ignored package " + package.GetPackageId() + " sent the wrong way");
					continue;
				}
				try
				{
					package.ProcessPackage(GameManager.Instance != null ? GameManager.Instance.World : null, GameManager.Instance as INetConnectionCallbacks);
				}
				catch (Exception e)
				{
					Log.Error("NET: processing package " + package.GetPackageId() + " failed");
					Log.Exception(e);
				}
			}
		}
	}

	private static void flush(INetConnection[] _connections)
	{
		foreach (INetConnection connection in _connections)
		{
			connection.FlushSendQueue();
		}
	}

	private static void disconnect(INetConnection[] _connections)
	{
		foreach (INetConnection connection in _connections)
		{
			connection.Disconnect();
		}
	}
}
