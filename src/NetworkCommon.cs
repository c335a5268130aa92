using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This process's side of the network (Steam.Network): the servers it hosts (the engine's
/// transport always, Steam peer-to-peer when Steam runs) or the client it joins a server with,
/// and what happens when the connection fails or ends.
/// </summary>
public class NetworkCommon
{
	// Each server and client registers for the Steam object's updates once, so they are kept.
	private readonly List<INetworkServer> servers = new List<INetworkServer>();

	private INetworkClient unetClient;

	private INetworkClient steamClient;

	private INetworkClient client;

	public bool IsServer { get; private set; }

	public bool IsClient { get; private set; }

	// Opens this process's servers with the given password, then starts the game it hosts.
	public NetworkConnectionError StartServers(string _password)
	{
		if (servers.Count == 0)
		{
			servers.Add(new NetworkServerUNET());
			if (Steam.ApiStatus == Steam.EInitResult.Ok)
			{
				servers.Add(new NetworkServerSteam());
			}
			foreach (INetworkServer server in servers)
			{
				server.InitCallbacks(GameManager.IsDedicatedServer);
			}
		}
		foreach (INetworkServer server in servers)
		{
			NetworkConnectionError error = server.StartServer(_password);
			if (error != NetworkConnectionError.NoError)
			{
				stopServers();
				return error;
			}
		}
		IsServer = true;
		if (GameManager.Instance != null)
		{
			GameManager.Instance.StartGame();
		}
		return NetworkConnectionError.NoError;
	}

	// Joins the server: over Steam when the server names its Steam id and Steam runs.
	public void Connect(GameServerInfo _gsi)
	{
		if (!string.IsNullOrEmpty(_gsi.GetValue(GameInfoString.SteamID)) && Steam.ApiStatus == Steam.EInitResult.Ok)
		{
			client = steamClient ?? (steamClient = new NetworkClientSteam());
		}
		else
		{
			client = unetClient ?? (unetClient = new NetworkClientUNET());
		}
		client.InitCallbacks(GameManager.IsDedicatedServer);
		IsClient = true;
		client.Connect(_gsi);
	}

	public void Disconnect()
	{
		if (client != null)
		{
			INetworkClient c = client;
			client = null;
			IsClient = false;
			c.Disconnect();
		}
		if (IsServer)
		{
			stopServers();
		}
	}

	private void stopServers()
	{
		IsServer = false;
		foreach (INetworkServer server in servers)
		{
			server.StopServer();
		}
	}

	public void ConnectionFailedEv(string _message)
	{
		Log.Out("NET: connection to the server failed: " + _message);
		ConnectionManager.Instance.Disconnect();
	}

	public void DisconnectedFromServerEv(string _message)
	{
		Log.Out("NET: disconnected from the server: " + _message);
		ConnectionManager.Instance.Disconnect();
	}

	public void InvalidPasswordEv()
	{
		Log.Out("NET: the server refused the password");
		ConnectionManager.Instance.Disconnect();
	}
}
