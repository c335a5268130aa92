using System.Collections.Generic;
using System.IO;

/// <summary>
/// A package channel over Steam peer-to-peer: it reads as NetConnectionRPC does, but sends each
/// flush as one frame with a spare last byte, which the Steam network layer sets to the channel.
/// </summary>
public class NetConnectionSteam : NetConnectionRPC, INetConnection
{
	private readonly INetworkClient client;

	private readonly List<NetPackage> queue = new List<NetPackage>();

	public NetConnectionSteam(int _channel, ClientInfo _clientInfo, INetworkClient _netClient) : base(_channel, _clientInfo, _netClient)
	{
		client = _netClient;
	}

	public new void AddToSendQueue(NetPackage _package)
	{
		lock (queue)
		{
			queue.Add(_package);
		}
	}

	public new void FlushSendQueue()
	{
		MemoryStream payload = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(payload);
		int count;
		lock (queue)
		{
			count = queue.Count;
			foreach (NetPackage package in queue)
			{
				package.write(writer);
			}
			queue.Clear();
		}
		if (count == 0 || bDisconnected)
		{
			return;
		}
		MemoryStream frame = new MemoryStream();
		NetworkUtils.Write(frame, (int)payload.Length);
		NetworkUtils.Write(frame, (byte)0);
		NetworkUtils.Write(frame, (ushort)count);
		payload.WriteTo(frame);
		frame.WriteByte(0);
		byte[] data = frame.ToArray();
		if (isServer)
		{
			cInfo.network.SendData(cInfo, channel, data);
		}
		else
		{
			client.SendData(channel, data);
		}
	}
}
