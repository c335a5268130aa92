/*
 * Holds the UNET transport state that the client and server classes share as statics: one host id
 * in UdpSocket, and a Channels table mapping each EUnetChannels value to its transport channel id.
 * InitNetwork configures the transport and opens the host, overwriting any previous id, and
 * ShutdownNetwork removes it. The lookup helpers depend on the ids InitNetwork stores.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkCommonUNET
{
	public static int UdpSocket
	{
		get
		{
			return mUdpSocket;
		}
		private set
		{
			mUdpSocket = value;
		}
	}

	public enum EUnetChannels : byte
	{
		NETPACKAGE_CHANNEL0,
		NETPACKAGE_CHANNEL1,
		AUTHENTICATION,
		COUNT
	}

	static NetworkCommonUNET()
	{
		// Sized to COUNT, giving one slot for each of the three channels; UdpSocket starts at -1,
		// meaning no host.
		NetworkCommonUNET.Channels = new int[(int)NetworkCommonUNET.EUnetChannels.COUNT];
		NetworkCommonUNET.UdpSocket = -1;
	}

	public static bool InitNetwork(bool _asServer)
	{
		GlobalConfig globalConfig = new GlobalConfig();
		globalConfig.ThreadAwakeTimeout = 1u;
		globalConfig.ReactorMaximumReceivedMessages = 32768;
		globalConfig.ReactorMaximumSentMessages = 32768;
		NetworkTransport.Init(globalConfig);

		ConnectionConfig connectionConfig = new ConnectionConfig();
		connectionConfig.DisconnectTimeout = 10000u;
		connectionConfig.MaxConnectionAttempt = 5;
		connectionConfig.MinUpdateTimeout = 5u;
		connectionConfig.PacketSize = 1380;
		connectionConfig.MaxSentMessageQueueSize = 1024;

		for (int i = 0; i < Channels.Length; i++)
		{
			// Channels are added in enum order, all reliable and sequenced, and each returned id
			// is stored at that enum value's index.
			Channels[i] = connectionConfig.AddChannel(QosType.ReliableSequenced);
		}

		// The host allows 128 connections as a server and one as a client. The server binds
		// ServerPort + 3, while the client host takes any free port.
		HostTopology topology = new HostTopology(connectionConfig, (!_asServer) ? 1 : 128);
		if (_asServer)
		{
			NetworkCommonUNET.UdpSocket = NetworkTransport.AddHost(topology, GamePrefs.GetInt(EnumGamePrefs.ServerPort) + 3);
		}
		else
		{
			NetworkCommonUNET.UdpSocket = NetworkTransport.AddHost(topology);
		}
		// AddHost returns a negative id on failure, which becomes false here.
		return NetworkCommonUNET.UdpSocket >= 0;
	}

	public static void ShutdownNetwork()
	{
		if (NetworkCommonUNET.UdpSocket >= 0)
		{
			NetworkTransport.RemoveHost(NetworkCommonUNET.UdpSocket);
			NetworkCommonUNET.UdpSocket = -1;
		}
		NetworkTransport.Shutdown();
	}

	public static NetworkError GetNetError(byte _error)
	{
		return (NetworkError)_error;
	}

	public static NetworkCommonUNET.EUnetChannels GetChannelById(int _channelId)
	{
		for (int i = 0; i < (int)NetworkCommonUNET.EUnetChannels.COUNT; i++)
		{
			if (NetworkCommonUNET.Channels[i] == _channelId)
			{
				return (NetworkCommonUNET.EUnetChannels)i;
			}
		}
		// COUNT marks an id that was not found in the table.
		return NetworkCommonUNET.EUnetChannels.COUNT;
	}

	public static int GetChannelId(NetworkCommonUNET.EUnetChannels _channel)
	{
		return NetworkCommonUNET.Channels[(int)_channel];
	}

	public static int[] Channels;

	private static int mUdpSocket;
}
