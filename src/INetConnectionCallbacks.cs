/*
 * Callbacks the network layer invokes as connection and session messages arrive: login and entry
 * requests, world and chunk cluster setup, player id assignment, spawn requests, block changes,
 * config files, spawn points, persistent player events and disconnects. GetGameStateManager is the
 * only member that hands state back to the network layer instead of taking data in.
 */
using System.Collections.Generic;
using UnityEngine;

public interface INetConnectionCallbacks
{
  void RequestToEnterGame(ClientInfo _cInfo);

  void RequestToSpawnPlayer(ClientInfo _cInfo, int _chunkViewDim, PlayerProfile _playerProfile);

  void SavePlayerData(ClientInfo _cInfo, PlayerDataFile _playerDataFile);

  void PlayerDisconnected(ClientInfo _cInfo);

  /// <summary>
  /// Passes a block package on to clients, leaving out the client identified by _exceptThisClient.
  /// </summary>
  void SetBlocksOnClients(int _exceptThisClient, NetPackageSetBlock _package);

  /// <summary>
  /// The chunk is named by a single long key, not by separate x and z values.
  /// </summary>
  void RemoveChunk(long _chunkKey);

  void PlayerLoginRPC(ClientInfo _cInfo, string _playerName, string _playerId, string _token, string _compatibilityVersion);

  /// <summary>
  /// _ticks carries the world time as an unsigned tick count.
  /// </summary>
  void WorldInfo(string _gameMode, string _levelName, string _gameName, PersistentPlayerList _playerList, ulong _ticks);

  void ChunkClusterInfo(string _name, int _id, int _blockSize, int _layerIdMap, bool _bInifiniteTerrain, Vector2i _cMin, Vector2i _cMax, string _pname, Vector3 _pos, Quaternion _rot);

  void PlayerId(int _id, int _teamNumber, PlayerDataFile _playerDataFile);

  void ShowMessagePlayerDenied(string _reason);

  void PersistentPlayerLogin(PersistentPlayerData ppData);

  GameStateManager GetGameStateManager();

  void ConfigFileReceived(string _name, byte[] _data);

  void SetSpawnPointList(SpawnPointList _startPoints);

  void ChangeBlocks(string persistentPlayerId, List<BlockChangeInfo> _blocks);

  /// <summary>
  /// _bExeLocal and _bOnlyLocal are two separate flags for local execution of the RPC.
  /// </summary>
  void SimpleRPC(int _entityId, SimpleRPCType _rpcType, bool _bExeLocal, bool _bOnlyLocal);

  void PersistentPlayerEvent(string playerID, string otherPlayerID, EnumPersistentPlayerDataReason reason);
}
