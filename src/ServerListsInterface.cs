/*
 * Server browser contract that registers a callback for found servers, refreshes the list, stops
 * refreshing and disconnects.
 */
using static Steam;

public interface ServerListsInterface
{
  void InitCallbacks(bool _dedicated);

  void Disconnect();

  void StopRefreshing();

  void RegisterGameServerFoundCallback(GameServerFoundCallback _serverFound);

  void RefreshList();
}
