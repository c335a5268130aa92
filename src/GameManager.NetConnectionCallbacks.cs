/*
 * Answers the packages that reach the game, for both the server and the client role. On the
 * server, PlayerLoginRPC runs its checks and then passes the client's ticket to an
 * AuthenticationServer. RequestToEnterGame sends config files, stats, world info and the chunk
 * clusters. RequestToSpawnPlayer creates the player entity, stores its entity id in the persistent
 * player list and registers a chunk observer in clientObservers. PlayerDisconnected removes that
 * observer, saves the player and unloads its entity. On the client, WorldInfo builds a new World
 * first, then ChunkClusterInfo fills that world's cluster list, and the arrival of cluster 0 sends
 * the spawn request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's answers to the packages that arrive. A server checks who a client is, lets it
/// enter (world, config and chunk clusters), spawns its player with a chunk observer that has
/// the world send it its chunks, and unloads the player when it leaves. A client builds the
/// server's world from what it is sent and asks for its player.
/// </summary>
public partial class GameManager : INetConnectionCallbacks
{
	/// <summary>
	/// Holds one observer per client. RequestToSpawnPlayer adds the entry and PlayerDisconnected
	/// removes it, so a client that never spawned has no entry.
	/// </summary>
	private readonly Dictionary<ClientInfo, ChunkManager.ChunkObserver> clientObservers = new Dictionary<ClientInfo, ChunkManager.ChunkObserver>();

	/// <summary>
	/// Stays null until the first login that passes every check, and is reused after that;
	/// PlayerDisconnected tests it for null.
	/// </summary>
	private AuthenticationServer authServer;

	public void PlayerLoginRPC(ClientInfo _cInfo, string _playerName, string _playerId, string _token, string _compatibilityVersion)
	{
		_cInfo.playerName = _playerName;
		_cInfo.playerId = _playerId;
		_cInfo.ticket = Convert.FromBase64String(_token);
		Log.Out("Player login: " + _cInfo);
		DateTime bannedUntil;
		string banReason;
		// The same ClientInfo counts as no conflict, so only a different connection already
		// holding this player id blocks the login.
		ClientInfo other = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForPlayerId(_playerId);
		// The checks run in order and the first one that fails kicks the client; only a client
		// passing all four reaches the mod hook and authentication.
		if (_compatibilityVersion != Constants.cCompatibilityVersion)
		{
			kickPlayer(_cInfo, "version " + _compatibilityVersion + " does not match the server's " + Constants.cCompatibilityVersion);
		}
		else if (string.IsNullOrEmpty(_playerId) || (other != null && other != _cInfo))
		{
			kickPlayer(_cInfo, "player id missing or already in the game");
		}
		else if (adminTools != null && adminTools.IsBanned(_playerId, out bannedUntil, out banReason))
		{
			kickPlayer(_cInfo, "banned until " + bannedUntil + ": " + banReason);
		}
		else if (adminTools != null && adminTools.IsWhiteListEnabled() && !adminTools.IsWhitelisted(_playerId))
		{
			kickPlayer(_cInfo, "not on the whitelist");
		}
		else
		{
			ModManager.PlayerLogin(_cInfo, _compatibilityVersion);
			// Steam checks every client's ticket; its refusal kicks the client.
			if (authServer == null)
			{
				// Started once, with kickPlayer and the ban check as its callbacks.
				authServer = new AuthenticationServer();
				authServer.InitCallbacks(IsDedicatedServer);
				authServer.StartServer(kickPlayer, adminTools.IsBanned);
			}
			// The result comes back through this delegate; any result other than Authenticated
			// kicks the ClientInfo the delegate is given.
			authServer.AuthenticateUser(_cInfo, delegate(ClientInfo _c, EnumAuthenticationResult _result)
			{
				if (_result != EnumAuthenticationResult.Authenticated)
				{
					kickPlayer(_c, "authentication failed: " + _result);
				}
			});
		}
	}

	private void kickPlayer(ClientInfo _cInfo, string _reason)
	{
		Log.Out("Kicking player " + _cInfo + ": " + _reason);
		SingletonMonoBehaviour<ConnectionManager>.Instance.DisconnectClient(_cInfo);
	}

	public void RequestToEnterGame(ClientInfo _cInfo)
	{
		// Ignores the request while there is no world, or when the client's login never set a
		// player id.
		if (World == null || _cInfo.playerId == null)
		{
			return;
		}
		Log.Out("Player " + _cInfo.playerName + " enters the game");
		WorldStaticData.SendXmlsToClient(_cInfo);
		_cInfo.SendPackage(new NetPackageGameStats(GameStats.Instance));
		_cInfo.SendPackage(new NetPackageWorldInfo(GamePrefs.GetString(EnumGamePrefs.GameMode), GamePrefs.GetString(EnumGamePrefs.GameWorld), GamePrefs.GetString(EnumGamePrefs.GameName), World.worldTime));
		// Sends one info package per cluster; the client asks to spawn once it receives cluster 0.
		foreach (ChunkCluster cluster in World.ChunkClusters)
		{
			_cInfo.SendPackage(new NetPackageChunkClusterInfo(cluster));
		}
	}

	// A player comes back where it left (its saved data), else where a new player spawns.
	private EntityCreationData playerCreationData(string _playerId, PlayerProfile _playerProfile)
	{
		PlayerDataFile playerData = new PlayerDataFile();
		EntityCreationData ecd = new EntityCreationData();
		ecd.entityClass = EntityClass.FromString(_playerProfile.IsMale ? "playerMale" : "playerFemale");
		// When Load finds no saved data for this id, the player gets the new-player position
		// instead.
		ecd.pos = playerData.Load(playerDataDir(), _playerId) ? playerData.position : GetNewPlayerPosition();
		ecd.playerProfile = _playerProfile;
		return ecd;
	}

	// A new player spawns above the world's centre.
	public Vector3 GetNewPlayerPosition()
	{
		// Requests the centre chunk first because GetHeight at (0,0) needs it. The player then
		// stands one above the height found, so a height of 60 gives y = 61.
		World.ChunkCache.ChunkProvider.RequestChunk(0, 0); // the centre's ground height needs its chunk
		return new Vector3(0f, World.GetHeight(0, 0) + 1, 0f);
	}

	// The player's persistent data (what it had earlier in this game, else new), with its entity id.
	private PersistentPlayerData persistentPlayerData(string _playerId, int _entityId)
	{
		// An earlier entry is reused, otherwise a new one is made; either way its EntityId becomes
		// the new entity's id and it is written back under the player id.
		PersistentPlayerData ppData = persistentPlayers.GetPlayerData(_playerId) ?? new PersistentPlayerData(_playerId);
		ppData.EntityId = _entityId;
		persistentPlayers.Players[_playerId] = ppData;
		return ppData;
	}

	public void RequestToSpawnPlayer(ClientInfo _cInfo, int _chunkViewDim, PlayerProfile _playerProfile)
	{
		// An entityId of -1 means no player has been spawned yet, so a second request from a
		// client that already has one is ignored.
		if (World == null || _cInfo.playerId == null || _cInfo.entityId != -1)
		{
			return;
		}
		EntityCreationData ecd = playerCreationData(_cInfo.playerId, _playerProfile);
		Vector3 pos = ecd.pos;
		Entity player = EntityFactory.CreateEntity(ecd);
		player.SetEntityName(_cInfo.playerName);
		// Set before SpawnEntityInWorld, so the entity enters the world as a remote one.
		player.isEntityRemote = true;
		World.SpawnEntityInWorld(player);
		_cInfo.entityId = player.entityId;
		persistentPlayerData(_cInfo.playerId, player.entityId);
		// The observer starts at the spawn position and uses the client's view size. It is stored
		// under the client so that PlayerDisconnected can remove it.
		clientObservers[_cInfo] = AddChunkObserver(pos, false, _chunkViewDim, player.entityId);
		// The team number sent is always 0.
		_cInfo.SendPackage(new NetPackagePlayerId(player.entityId, 0));
		Log.Out("Player " + _cInfo.playerName + " spawned as entity " + player.entityId + " at " + pos);
		ModManager.PlayerSpawning(_cInfo, _chunkViewDim, _playerProfile);
	}

	public void SavePlayerData(ClientInfo _cInfo, PlayerDataFile _playerDataFile)
	{
		// Mods see the data before it is written to the Player folder under the player id.
		ModManager.SavePlayerData(_cInfo, _playerDataFile);
		_playerDataFile.Save(playerDataDir(), _cInfo.playerId);
	}

	public void PlayerDisconnected(ClientInfo _cInfo)
	{
		if (authServer != null)
		{
			authServer.RemoveUser(_cInfo.playerId);
		}
		ChunkManager.ChunkObserver observer;
		// The entry is removed even when no world is left; the observer itself is only removed
		// from a world that exists.
		if (clientObservers.TryGetValue(_cInfo, out observer))
		{
			clientObservers.Remove(_cInfo);
			if (World != null)
			{
				RemoveChunkObserver(observer);
			}
		}
		// The data is read from the entity before RemoveEntity unloads it.
		EntityPlayer player = World != null && _cInfo.entityId != -1 ? World.GetEntity(_cInfo.entityId) as EntityPlayer : null;
		if (player != null)
		{
			PlayerDataFile playerData = new PlayerDataFile();
			playerData.FromPlayer(player);
			SavePlayerData(_cInfo, playerData);
			World.RemoveEntity(player.entityId, EnumRemoveEntityReason.Unloaded);
		}
		ModManager.PlayerDisconnected(_cInfo, bQuitting);
		Log.Out("Player " + _cInfo.playerName + " left the game");
	}

	private static string playerDataDir()
	{
		return GameUtils.GetSaveGameDir() + "/Player";
	}

	public void SetBlocksOnClients(int _exceptThisClient, NetPackageSetBlock _package)
	{
		// Sends to every client except the one whose entity id is _exceptThisClient.
		SingletonMonoBehaviour<ConnectionManager>.Instance.SendPackage(_package, new IPackageDestinationFilter[] { new PackageDestinationAllButEntityID(_exceptThisClient) });
	}

	public void ChangeBlocks(string persistentPlayerId, List<BlockChangeInfo> _blocks)
	{
		if (World != null)
		{
			World.SetBlocks(_blocks);
		}
	}

	public void SimpleRPC(int _entityId, SimpleRPCType _rpcType, bool _bExeLocal, bool _bOnlyLocal)
	{
		Entity entity = World != null ? World.GetEntity(_entityId) : null;
		if (entity == null)
		{
			return;
		}
		// Uses the first such component among the entity's children. With _bExeLocal its
		// activation is flipped here, and unless _bOnlyLocal is set, the players tracking the
		// entity are sent the RPC.
		OnActivateItemGameObjectReference item = entity.GetComponentInChildren<OnActivateItemGameObjectReference>();
		if (_bExeLocal && item != null)
		{
			item.ActivateItem(!item.IsActivated());
		}
		if (!_bOnlyLocal)
		{
			World.entityDistributer.SendPacketToTrackedPlayers(_entityId, _entityId, new NetPackageSimpleRPC(_entityId, _rpcType));
		}
	}

	// Client: the server's game; its world is built from the clusters and chunks that follow.
	public void WorldInfo(string _gameMode, string _levelName, string _gameName, PersistentPlayerList _playerList, ulong _ticks)
	{
		GamePrefs.Set(EnumGamePrefs.GameMode, _gameMode);
		GamePrefs.Set(EnumGamePrefs.GameWorld, _levelName);
		GamePrefs.Set(EnumGamePrefs.GameNameClient, _gameName);
		// Replaces any earlier client world; worldTime starts at the server's tick count as it was
		// sent.
		World = new World(this, true);
		World.worldTime = _ticks;
		gameStateManager.StartGame(false);
		Log.Out("Entered game '" + _gameName + "' in world '" + _levelName + "'");
		if (OnWorldChanged != null)
		{
			OnWorldChanged(World);
		}
	}

	// Client: a chunk cluster of the server's world; once the terrain (cluster 0) is there the
	// client asks for its player.
	public void ChunkClusterInfo(string _name, int _id, int _blockSize, int _layerIdMap, bool _bInifiniteTerrain, Vector2i _cMin, Vector2i _cMax, string _pname, Vector3 _pos, Quaternion _rot)
	{
		ChunkCluster cluster = new ChunkCluster(_id, _name, new GameObject(_pname).transform);
		cluster.BlockSize = _blockSize;
		cluster.LayerMappingId = _layerIdMap;
		cluster.IsFixedSize = !_bInifiniteTerrain;
		cluster.ChunkMinPos = _cMin;
		cluster.ChunkMaxPos = _cMax;
		cluster.Position = _pos;
		cluster.Rotation = _rot;
		// Pads the list with nulls so a cluster can arrive with any id. For example, id 2 arriving
		// into an empty list adds three nulls, and then index 2 is replaced.
		while (World.ChunkClusters.Count <= _id)
		{
			World.ChunkClusters.Add(null);
		}
		World.ChunkClusters[_id] = cluster;
		if (_id == 0)
		{
			// Sends the local view distance and profile; the server answers through
			// RequestToSpawnPlayer, and that answer reaches this client in PlayerId.
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(new NetPackageRequestToSpawnPlayer(GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance), PlayerProfile.LoadLocalProfile()), false);
		}
	}

	public void PlayerId(int _id, int _teamNumber, PlayerDataFile _playerDataFile)
	{
		Log.Out("The server spawned this client's player as entity " + _id + ", team " + _teamNumber);
	}

	public void RemoveChunk(long _chunkKey)
	{
		World.ChunkCache.RemoveChunkSync(_chunkKey);
	}

	public void ConfigFileReceived(string _name, byte[] _data)
	{
		// Cleanup runs before Init, so the config of this name is replaced rather than added to.
		WorldStaticData.Cleanup(_name);
		WorldStaticData.Init(_name, new XmlFile(_data));
	}

	public void ShowMessagePlayerDenied(string _reason)
	{
		Log.Out("The server denied this player: " + _reason);
		SingletonMonoBehaviour<ConnectionManager>.Instance.Disconnect();
	}

	public void SetSpawnPointList(SpawnPointList _startPoints)
	{
		// The client's list is emptied and then filled with the server's list.
		SpawnPointList spawnPoints = World.GetSpawnPointList();
		spawnPoints.Clear();
		spawnPoints.AddRange(_startPoints);
	}

	public void PersistentPlayerLogin(PersistentPlayerData ppData)
	{
		if (persistentPlayers != null)
		{
			persistentPlayers.Players[ppData.PlayerId] = ppData;
		}
	}

	public void PersistentPlayerEvent(string playerID, string otherPlayerID, EnumPersistentPlayerDataReason reason)
	{
		PersistentPlayerData player = persistentPlayers != null ? persistentPlayers.GetPlayerData(playerID) : null;
		PersistentPlayerData other = persistentPlayers != null ? persistentPlayers.GetPlayerData(otherPlayerID) : null;
		// The event is dropped unless both players are known.
		if (player != null && other != null)
		{
			player.Dispatch(other, reason);
		}
	}

	public GameStateManager GetGameStateManager()
	{
		return gameStateManager;
	}
}
