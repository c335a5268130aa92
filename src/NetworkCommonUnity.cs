/*
 * Receives the RPC sent by the Unity-network client and server classes and hands the packet to
 * ConnectionManager, looking up the sender's ClientInfo when running as server.
 */
using UnityEngine;

public class NetworkCommonUnity
{
	public static readonly string RPCName = "RPC_Data";

	public static void RPC_Data(int _channel, byte[] _data, NetworkMessageInfo _sender)
	{
		if (SingletonMonoBehaviour<ConnectionManager>.Instance.IsServer)
		{
			ClientInfo clientInfoForNetworkPlayer = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForNetworkPlayer(_sender.sender);
			SingletonMonoBehaviour<ConnectionManager>.Instance.Net_DataReceivedServer(clientInfoForNetworkPlayer, _channel, _data, _data.Length);
		}
		else
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.Net_DataReceivedClient(_channel, _data, _data.Length);
		}
	}
}
