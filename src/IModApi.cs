/// <summary>
/// Declares the hooks a mod implements to follow the game from awake, start and per-frame update to
/// shutdown, plus player login, spawning, disconnect, saving, chat messages and finished chunk
/// color passes; ChatMessage hands a bool back to its caller.
/// </summary>
public interface IModApi
{
  void GameAwake();

  void GameStartDone();
  
  void GameUpdate();

  void GameShutdown();

  void PlayerLogin(ClientInfo _cInfo, string _compatibilityVersion);

  void PlayerSpawning(ClientInfo _cInfo, int _chunkViewDim, PlayerProfile _playerProfile);

  void PlayerDisconnected(ClientInfo _cInfo, bool _bShutdown);

  void SavePlayerData(ClientInfo _cInfo, PlayerDataFile _playerDataFile);

  bool ChatMessage(ClientInfo _cInfo, EnumGameMessages _type, string _msg, string _mainName, bool _localizeMain, string _secondaryName, bool _localizeSecondary);

  void CalcChunkColorsDone(Chunk _chunk);
}
