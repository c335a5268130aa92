/// <summary>
/// Called for each server that is found, with the ServerListSource that reported it.
/// </summary>
public delegate void GameServerFoundCallback(GameServerInfo _info, ServerListSource _source);
