/// <summary>
/// Called when a server's details are requested; when _success is false, the details in _info
/// should not be relied on.
/// </summary>
public delegate void GameServerDetailsCallback(GameServerInfo _info, bool _success);
