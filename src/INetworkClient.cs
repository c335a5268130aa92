/*
 * Client transport that connects to a server, sends bytes on a channel and disconnects.
 */
using UnityEngine.Networking;

public interface INetworkClient
{
  void InitCallbacks(bool _dedicated);

  void Connect(GameServerInfo _gsi);

  void Disconnect();

  NetworkError SendData(int _channel, byte[] _data);
}
