/*
 * Server transport started with a password; it sends bytes to a single client on a channel, drops
 * clients, and reports each client's IP and ping. SendData returns a NetworkError status.
 */
using UnityEngine;
using UnityEngine.Networking;

public interface INetworkServer
{
  void InitCallbacks(bool _dedicated);

  NetworkConnectionError StartServer(string _password);

  void StopServer();

  void DropClient(ClientInfo _clientInfo);

  NetworkError SendData(ClientInfo _clientInfo, int _channel, byte[] _data);

  string GetIP(ClientInfo _cInfo);

  int GetPing(ClientInfo _cInfo);
}
