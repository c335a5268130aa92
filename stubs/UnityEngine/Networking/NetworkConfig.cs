// Stands in for the engine's transport layer (UnityEngine.Networking): its error and event codes and the settings a host is opened with.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	/// <summary>
	/// Of these settings, NetworkTransport here reads only the channel list, MaxConnectionAttempt,
	/// DisconnectTimeout and MaxDefaultConnections; the others, and every GlobalConfig field, have
	/// no effect.
	/// </summary>
	public enum NetworkError
	{
		Ok,
		WrongHost,
		WrongConnection,
		WrongChannel,
		NoResources,
		BadMessage,
		Timeout,
		MessageToLong,
		WrongOperation,
		VersionMismatch,
		CRCMismatch,
		DNSFailure,
		UsageError
	}

	public enum NetworkEventType
	{
		DataEvent,
		ConnectEvent,
		DisconnectEvent,
		Nothing,
		BroadcastEvent
	}

	public enum QosType
	{
		Unreliable,
		UnreliableFragmented,
		UnreliableSequenced,
		Reliable,
		ReliableFragmented,
		ReliableSequenced,
		StateUpdate,
		ReliableStateUpdate,
		AllCostDelivery
	}

	public class GlobalConfig
	{
		public uint ThreadAwakeTimeout = 1u;

		public ushort ReactorMaximumReceivedMessages = 1024;

		public ushort ReactorMaximumSentMessages = 1024;
	}

	public class ConnectionConfig
	{
		public uint DisconnectTimeout = 2000u;

		public byte MaxConnectionAttempt = 10;

		public uint MinUpdateTimeout = 10u;

		public ushort PacketSize = 1500;

		public ushort MaxSentMessageQueueSize = 128;

		public List<QosType> Channels = new List<QosType>();

		public byte AddChannel(QosType _value)
		{
			Channels.Add(_value);
			return (byte)(Channels.Count - 1);
		}
	}

	public class HostTopology
	{
		public ConnectionConfig DefaultConfig;

		public int MaxDefaultConnections;

		public HostTopology(ConnectionConfig _defaultConfig, int _maxDefaultConnections)
		{
			DefaultConfig = _defaultConfig;
			MaxDefaultConnections = _maxDefaultConnections;
		}
	}
}

namespace UnityEngine.Networking.Types
{
	public enum NetworkID : ulong
	{
		Invalid = ulong.MaxValue
	}

	public enum NodeID : ushort
	{
		Invalid = 0
	}
}
