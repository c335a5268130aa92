/*
 * The running world: chunk cluster 0 with its chunk provider (generated from the game's seed the
 * first time, then read back from the save folder), the chunk manager that keeps chunks around
 * observers loaded, the entities and players, trader areas, map objects and the clock. worldTime
 * counts 24000 ticks a day and 1000 an hour; OnUpdateTick, called by the game manager for every
 * game tick (20 a second), advances it by one day per DayNightLength real minutes and updates the
 * entities and chunks; a server also runs its spawn managers once a second. Save writes every
 * changed chunk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class World : WorldBase
{
	public delegate void OnEntityUnloadedDelegate(Entity _entity, EnumRemoveEntityReason _reason);

	private const int cAutoSaveTicks = GameTimer.cTicksPerSecond * 60 * 5;

	// Spawning follows the enemy and animal counts, which the game state refreshes once a second.
	private const int cSpawnTicks = GameTimer.cTicksPerSecond;

	public ulong worldTime;

	public int Seed;

	public bool bEditorMode;

	public float Gravity = 0.08f;

	public int playerEntityUpdateCount;

	public DictionaryList<int, Entity> Entities = new DictionaryList<int, Entity>();

	public DictionaryList<int, EntityPlayer> Players = new DictionaryList<int, EntityPlayer>();

	public List<ChunkCluster> ChunkClusters = new List<ChunkCluster>();

	public ChunkManager m_ChunkManager;

	public WorldBiomes Biomes;

	// The whole world's map image; no drawn map exists here, so it stays null and the map windows wait.
	public Texture2D MapTexture;

	public AIDirector aiDirector;

	public NetEntityDistribution entityDistributer;

	public MapObjectManager objectsOnMap = new MapObjectManager();

	public WorldEnvironment m_WorldEnvironment;

	public List<TraderArea> TraderAreas = new List<TraderArea>();

	public BiomeIntensity LocalPlayerBiomeIntensityStandingOn;

	public event OnEntityUnloadedDelegate EntityUnloadedDelegates;

	private GameManager gameManager;

	private bool remote;

	private EntityPlayerLocal localPlayer;

	private StabilityCalculator stabilityCalculator;

	private SpawnPointList spawnPoints = new SpawnPointList();

	private double partialWorldTime;

	private int ticksSinceSave;

	private int ticksSinceSpawn;

	private SpawnManagerBiomes biomeSpawnManager;

	private SpawnManagerDynamic dynamicSpawnManager;

	public World(GameManager _gameManager, bool _bRemote = false)
	{
		this.gameManager = _gameManager;
		this.remote = _bRemote;
		this.bEditorMode = _gameManager != null && _gameManager.IsEditMode();
		this.m_ChunkManager = new ChunkManager(this);
		this.entityDistributer = new NetEntityDistribution(this);
		this.m_WorldEnvironment = new WorldEnvironment(this);
	}

	public ChunkCluster ChunkCache
	{
		get
		{
			return this.ChunkClusters[0];
		}
	}

	public static int toChunkXZ(int _v)
	{
		return _v >> 4;
	}

	public static int toBlockXZ(int _v)
	{
		return _v & 15;
	}

	public static Vector3i toBlock(Vector3i _pos)
	{
		return new Vector3i(_pos.x & 15, _pos.y, _pos.z & 15);
	}

	public static Vector3i toBlock(int _x, int _y, int _z)
	{
		return new Vector3i(_x & 15, _y, _z & 15);
	}

	public static Vector3i worldToBlockPos(Vector3 _pos)
	{
		return new Vector3i(Utils.Fastfloor(_pos.x), Utils.Fastfloor(_pos.y), Utils.Fastfloor(_pos.z));
	}

	/// <summary>
	/// Opens the world the prefs name for the game the prefs name: a world folder under
	/// Data/Worlds is read as it is, any other world is generated from the game's seed; chunks
	/// saved in the game's save folder take the place of both.
	/// </summary>
	public void LoadWorld(string _worldName, string _gameName)
	{
		this.Seed = World.StableHash(_gameName);
		this.Biomes = new WorldBiomes(new XmlFile(Utils.GetGameDir("Data/Config"), "biomes.xml").XmlDoc, true);
		ChunkCluster cluster = new ChunkCluster(0, _worldName, new GameObject("ChunkCluster_0").transform);
		this.ChunkClusters.Add(cluster);
		string saveDir = GameUtils.GetSaveGameDir() + "/Region";
		string worldDir = Utils.GetGameDir("Data/Worlds/" + _worldName);
		if (Directory.Exists(worldDir))
		{
			cluster.ChunkProvider = new ChunkProviderDisc(this, cluster, saveDir, worldDir);
		}
		else
		{
			cluster.ChunkProvider = new ChunkProviderGenerateWorld(this, cluster, saveDir);
		}
		if (!this.remote)
		{
			this.stabilityCalculator = new StabilityCalculator();
			this.stabilityCalculator.Init(this);
			this.aiDirector = new AIDirector(this);
			this.biomeSpawnManager = new SpawnManagerBiomes(this);
			this.dynamicSpawnManager = new SpawnManagerDynamic(this, null);
		}
		Log.Out("World '" + _worldName + "' of game '" + _gameName + "' loaded, seed " + this.Seed);
	}

	/// <summary>
	/// A hash of the text that stays the same from run to run.
	/// </summary>
	private static int StableHash(string _s)
	{
		int hash = 17;
		for (int i = 0; i < _s.Length; i++)
		{
			hash = hash * 31 + _s[i];
		}
		return hash;
	}

	public void Save()
	{
		for (int i = 0; i < this.ChunkClusters.Count; i++)
		{
			this.ChunkClusters[i].ChunkProvider.SaveAll();
		}
		this.ticksSinceSave = 0;
	}

	public void Cleanup()
	{
		this.UnloadEntities(this.Entities.list);
		if (this.biomeSpawnManager != null)
		{
			this.biomeSpawnManager.Cleanup();
			this.biomeSpawnManager = null;
		}
		if (this.stabilityCalculator != null)
		{
			this.stabilityCalculator.Cleanup();
			this.stabilityCalculator = null;
		}
		for (int i = 0; i < this.ChunkClusters.Count; i++)
		{
			if (this.ChunkClusters[i] == null)
			{
				continue;
			}
			if (this.ChunkClusters[i].ChunkProvider != null)
			{
				this.ChunkClusters[i].ChunkProvider.Cleanup();
			}
			UnityEngine.Object.Destroy(this.ChunkClusters[i].ParentTransform.gameObject);
		}
		this.ChunkClusters.Clear();
	}

	/// <summary>
	/// One game tick: the clock, the entities, the chunks around the observers, the AI director,
	/// every second the spawning and every five minutes a save of the changed chunks.
	/// </summary>
	public void OnUpdateTick()
	{
		this.partialWorldTime += 24000.0 / (Math.Max(GamePrefs.GetInt(EnumGamePrefs.DayNightLength), 1) * 60.0 * GameTimer.cTicksPerSecond);
		ulong whole = (ulong)this.partialWorldTime;
		this.partialWorldTime -= whole;
		this.worldTime += whole;
		List<Entity> entities = new List<Entity>(this.Entities.list);
		for (int i = 0; i < entities.Count; i++)
		{
			Entity entity = entities[i];
			entity.OnUpdateEntity();
			if (entity.IsMarkedForUnload())
			{
				this.RemoveEntity(entity.entityId, entity.IsDead() ? EnumRemoveEntityReason.Killed : (entity.IsDespawned ? EnumRemoveEntityReason.Despawned : EnumRemoveEntityReason.Unloaded));
			}
		}
		this.m_ChunkManager.Update();
		if (this.aiDirector != null)
		{
			this.aiDirector.Tick(1.0 / GameTimer.cTicksPerSecond);
		}
		if (this.biomeSpawnManager != null && ++this.ticksSinceSpawn >= cSpawnTicks)
		{
			this.ticksSinceSpawn = 0;
			this.UpdateSpawning();
		}
		if (!this.remote && ++this.ticksSinceSave >= cAutoSaveTicks)
		{
			this.Save();
		}
	}

	/// <summary>
	/// Biome creatures in every loaded chunk's area; by night, when enemies spawn, the default
	/// spawner's enemies around the players.
	/// </summary>
	private void UpdateSpawning()
	{
		bool enemies = GameStats.GetBool(EnumGameStats.IsSpawnEnemies);
		foreach (Chunk chunk in this.ChunkCache.GetChunkArrayCopySync())
		{
			this.biomeSpawnManager.Update(null, enemies, chunk.GetChunkBiomeSpawnData());
		}
		if (enemies && EntitySpawnerClass.DefaultClassName != null)
		{
			this.dynamicSpawnManager.Update(EntitySpawnerClass.DefaultClassName.name, true, null);
		}
	}

	public override bool IsEditor()
	{
		return this.bEditorMode;
	}

	public bool IsRemote()
	{
		return this.remote;
	}

	public override GameManager GetGameManager()
	{
		return this.gameManager;
	}

	public override ulong GetWorldTime()
	{
		return this.worldTime;
	}

	/// <summary>
	/// Day from dawn to dusk, the DayLightLength hours centred on noon.
	/// </summary>
	public bool IsDaytime()
	{
		int hour = GameUtils.WorldTimeToHours(this.worldTime);
		int light = GamePrefs.GetInt(EnumGamePrefs.DayLightLength);
		return hour >= 12 - light / 2 && hour < 12 + (light + 1) / 2;
	}

	public bool IsDark()
	{
		return !this.IsDaytime();
	}

	public IChunk GetChunkFromWorldPos(int _x, int _y, int _z)
	{
		return this.ChunkCache.GetChunkSync(World.toChunkXZ(_x), World.toChunkXZ(_z));
	}

	public IChunk GetChunkFromWorldPos(Vector3i _pos)
	{
		return this.GetChunkFromWorldPos(_pos.x, _pos.y, _pos.z);
	}

	public IChunk GetChunkSync(long _key)
	{
		return this.ChunkCache.GetChunkSync(_key);
	}

	public override BlockValue GetBlock(int _x, int _y, int _z)
	{
		return this.GetBlock(0, _x, _y, _z);
	}

	public override BlockValue GetBlock(Vector3i _pos)
	{
		return this.GetBlock(0, _pos.x, _pos.y, _pos.z);
	}

	public override BlockValue GetBlock(int _clrIdx, Vector3i _pos)
	{
		return this.GetBlock(_clrIdx, _pos.x, _pos.y, _pos.z);
	}

	public override BlockValue GetBlock(int _clrIdx, int _x, int _y, int _z)
	{
		Chunk chunk = this.ChunkClusters[_clrIdx].GetChunkSync(World.toChunkXZ(_x), World.toChunkXZ(_z));
		return (chunk == null) ? BlockValue.Air : chunk.GetBlock(World.toBlockXZ(_x), _y, World.toBlockXZ(_z));
	}

	/// <summary>
	/// Sets a block of a loaded chunk. _bNotify tells the old and new block (added, removed, tile
	/// entities); _bUpdateStability lets the stability follow. Returns false when the chunk is not
	/// loaded.
	/// </summary>
	public bool SetBlock(int _clrIdx, Vector3i _pos, BlockValue _bv, bool _bNotify, bool _bUpdateStability)
	{
		Chunk chunk = this.ChunkClusters[_clrIdx].GetChunkSync(World.toChunkXZ(_pos.x), World.toChunkXZ(_pos.z));
		if (chunk == null)
		{
			return false;
		}
		int x = World.toBlockXZ(_pos.x);
		int z = World.toBlockXZ(_pos.z);
		BlockValue old = _bNotify ? chunk.SetBlock(this, x, _pos.y, z, _bv) : chunk.SetBlockRaw(x, _pos.y, z, _bv);
		chunk.NeedsRegeneration = true;
		if (_bUpdateStability && this.stabilityCalculator != null && old.type != _bv.type)
		{
			if (_bv.type == 0)
			{
				this.stabilityCalculator.BlockRemovedAt(_pos);
			}
			else
			{
				this.stabilityCalculator.BlockPlacedAt(_pos, false);
			}
		}
		return true;
	}

	public void SetBlockRPC(Vector3i _pos, BlockValue _bv)
	{
		this.SetBlockRPC(0, _pos, _bv);
	}

	public void SetBlockRPC(int _clrIdx, Vector3i _pos, BlockValue _bv)
	{
		BlockChangeInfo change = new BlockChangeInfo();
		change.clrIdx = _clrIdx;
		change.pos = _pos;
		change.blockValue = _bv;
		change.bChangeBlockValue = true;
		this.SetBlocksRPC(new List<BlockChangeInfo> { change });
	}

	/// <summary>
	/// Applies the changes here and passes them on: a server sends them to its clients, a client
	/// to the server.
	/// </summary>
	public void SetBlocksRPC(List<BlockChangeInfo> _changes)
	{
		this.SetBlocks(_changes);
		ConnectionManager connectionManager = SingletonMonoBehaviour<ConnectionManager>.Instance;
		NetPackageSetBlock package = new NetPackageSetBlock(null, new List<BlockChangeInfo>(_changes), this.GetLocalPlayerId());
		if (this.remote)
		{
			connectionManager.SendToServer(package, false);
		}
		else
		{
			connectionManager.SendPackage(package, new IPackageDestinationFilter[0]);
		}
	}

	public void SetBlocks(List<BlockChangeInfo> _changes)
	{
		for (int i = 0; i < _changes.Count; i++)
		{
			BlockChangeInfo change = _changes[i];
			if (change.bChangeBlockValue)
			{
				this.SetBlock(change.clrIdx, change.pos, change.blockValue, true, true);
			}
			if (change.bChangeDensity)
			{
				Chunk chunk = this.ChunkClusters[change.clrIdx].GetChunkSync(World.toChunkXZ(change.pos.x), World.toChunkXZ(change.pos.z));
				if (chunk != null)
				{
					chunk.SetDensity(World.toBlockXZ(change.pos.x), change.pos.y, World.toBlockXZ(change.pos.z), change.density);
				}
			}
		}
	}

	public override sbyte GetDensity(int _clrIdx, Vector3i _pos)
	{
		return this.GetDensity(_clrIdx, _pos.x, _pos.y, _pos.z);
	}

	public override sbyte GetDensity(int _clrIdx, int _x, int _y, int _z)
	{
		Chunk chunk = this.ChunkClusters[_clrIdx].GetChunkSync(World.toChunkXZ(_x), World.toChunkXZ(_z));
		return (chunk == null) ? MarchingCubes.DensityAir : chunk.GetDensity(World.toBlockXZ(_x), _y, World.toBlockXZ(_z));
	}

	public override byte GetStability(Vector3i _pos)
	{
		return this.GetStability(_pos.x, _pos.y, _pos.z);
	}

	public override byte GetStability(int _x, int _y, int _z)
	{
		Chunk chunk = this.ChunkCache.GetChunkSync(World.toChunkXZ(_x), World.toChunkXZ(_z));
		return (chunk == null) ? (byte)0 : chunk.GetStability(World.toBlockXZ(_x), _y, World.toBlockXZ(_z));
	}

	public override void SetStability(int _x, int _y, int _z, byte _stability)
	{
		Chunk chunk = this.ChunkCache.GetChunkSync(World.toChunkXZ(_x), World.toChunkXZ(_z));
		if (chunk != null)
		{
			chunk.SetStability(World.toBlockXZ(_x), _y, World.toBlockXZ(_z), _stability);
		}
	}

	/// <summary>
	/// Blocks that lost their support fall: they are taken out of the world.
	/// </summary>
	public override void AddFallingBlocks(IList<Vector3i> _blocks)
	{
		for (int i = 0; i < _blocks.Count; i++)
		{
			this.SetBlock(0, _blocks[i], BlockValue.Air, true, false);
		}
	}

	public override TileEntity GetTileEntity(int _clrIdx, Vector3i _pos)
	{
		Chunk chunk = this.ChunkClusters[_clrIdx].GetChunkSync(World.toChunkXZ(_pos.x), World.toChunkXZ(_pos.z));
		return (chunk == null) ? null : chunk.GetTileEntity(World.toBlock(_pos));
	}

	public int GetHeight(int _x, int _z)
	{
		Chunk chunk = this.ChunkCache.GetChunkSync(World.toChunkXZ(_x), World.toChunkXZ(_z));
		return (chunk == null) ? 0 : chunk.GetHeight(World.toBlockXZ(_x), World.toBlockXZ(_z));
	}

	/// <summary>
	/// Light at a block from 0 to 1: sunlight (dimmed at night) or block light, whichever is
	/// brighter.
	/// </summary>
	public float GetLightBrightness(Vector3i _pos)
	{
		Chunk chunk = this.ChunkCache.GetChunkSync(World.toChunkXZ(_pos.x), World.toChunkXZ(_pos.z));
		if (chunk == null)
		{
			return 1f;
		}
		int x = World.toBlockXZ(_pos.x);
		int z = World.toBlockXZ(_pos.z);
		float sun = chunk.GetLight(x, _pos.y, z, Chunk.LIGHT_TYPE.SUN) * (this.IsDaytime() ? 1f : 0.2f);
		return Mathf.Max(sun, chunk.GetLight(x, _pos.y, z, Chunk.LIGHT_TYPE.BLOCK)) / 15f;
	}

	public BiomeDefinition GetBiome(int _x, int _z)
	{
		Chunk chunk = this.ChunkCache.GetChunkSync(World.toChunkXZ(_x), World.toChunkXZ(_z));
		return (chunk == null) ? null : this.Biomes.GetBiome(chunk.GetBiomeId(World.toBlockXZ(_x), World.toBlockXZ(_z)));
	}

	public override Entity GetEntity(int _entityId)
	{
		Entity entity;
		this.Entities.dict.TryGetValue(_entityId, out entity);
		return entity;
	}

	public override List<EntityPlayer> GetPlayers()
	{
		return this.Players.list;
	}

	public EntityPlayerLocal GetLocalPlayer()
	{
		return this.localPlayer;
	}

	public int GetLocalPlayerId()
	{
		return (this.localPlayer == null) ? -1 : this.localPlayer.entityId;
	}

	public EntityPlayer GetPrimaryPlayer()
	{
		return this.localPlayer;
	}

	/// <summary>
	/// The nearest player within _maxDistance (any distance when negative); dead players count
	/// only with _bIncludeDead.
	/// </summary>
	public EntityPlayer GetClosestPlayer(Entity _entity, float _maxDistance, bool _bIncludeDead)
	{
		EntityPlayer closest = null;
		float best = (_maxDistance < 0f) ? float.MaxValue : _maxDistance * _maxDistance;
		for (int i = 0; i < this.Players.list.Count; i++)
		{
			EntityPlayer player = this.Players.list[i];
			if (player == _entity || (!_bIncludeDead && player.IsDead()))
			{
				continue;
			}
			float distance = (player.position - _entity.position).sqrMagnitude;
			if (distance <= best)
			{
				best = distance;
				closest = player;
			}
		}
		return closest;
	}

	// Takes the entity in: a creature or player counts as spawned from then on.
	public void SpawnEntityInWorld(Entity _entity)
	{
		this.Entities.Add(_entity.entityId, _entity);
		EntityPlayer player = _entity as EntityPlayer;
		if (player != null)
		{
			this.Players.Add(player.entityId, player);
			this.playerEntityUpdateCount++;
			if (player is EntityPlayerLocal)
			{
				this.localPlayer = (EntityPlayerLocal)player;
			}
		}
		Chunk chunk = this.ChunkCache.GetChunkSync(World.toChunkXZ(Utils.Fastfloor(_entity.position.x)), World.toChunkXZ(Utils.Fastfloor(_entity.position.z)));
		if (chunk != null)
		{
			chunk.AddEntityToChunk(_entity);
		}
		EntityAlive alive = _entity as EntityAlive;
		if (alive != null)
		{
			alive.Spawned = true;
		}
		_entity.OnAddedToWorld();
	}

	/// <summary>
	/// Takes the entity out of the world, tells the unload listeners why and destroys it.
	/// </summary>
	public Entity RemoveEntity(int _entityId, EnumRemoveEntityReason _reason)
	{
		Entity entity = this.GetEntity(_entityId);
		if (entity == null)
		{
			return null;
		}
		this.Entities.Remove(_entityId);
		if (this.Players.Remove(_entityId))
		{
			this.playerEntityUpdateCount++;
			if (entity == this.localPlayer)
			{
				this.localPlayer = null;
			}
		}
		for (int i = 0; i < this.ChunkClusters.Count; i++)
		{
			foreach (Chunk chunk in this.ChunkClusters[i].GetChunkArrayCopySync())
			{
				chunk.RemoveEntityFromChunk(entity);
			}
		}
		if (this.EntityUnloadedDelegates != null)
		{
			this.EntityUnloadedDelegates(entity, _reason);
		}
		entity.OnEntityUnload();
		UnityEngine.Object.Destroy(entity.gameObject);
		return entity;
	}

	public void UnloadEntities(List<Entity> _entities)
	{
		foreach (Entity entity in new List<Entity>(_entities))
		{
			this.RemoveEntity(entity.entityId, EnumRemoveEntityReason.Unloaded);
		}
	}

	/// <summary>
	/// Logs an entity that a spawner brought into the world.
	/// </summary>
	public void DebugAddSpawnedEntity(Entity _entity)
	{
		Log.Out("Spawned " + _entity + " at " + _entity.position);
	}

	/// <summary>
	/// Adds the bounds of every block that the given bounds touch.
	/// </summary>
	public void GetCollidingBounds(Entity _entity, Bounds _bounds, List<Bounds> _result)
	{
		Vector3i min = World.worldToBlockPos(_bounds.min);
		Vector3i max = World.worldToBlockPos(_bounds.max);
		for (int x = min.x; x <= max.x; x++)
		{
			for (int y = min.y; y <= max.y; y++)
			{
				for (int z = min.z; z <= max.z; z++)
				{
					if (this.GetBlock(x, y, z).type != 0)
					{
						_result.Add(new Bounds(new Vector3(x + 0.5f, y + 0.5f, z + 0.5f), Vector3.one));
					}
				}
			}
		}
	}

	/// <summary>
	/// A ground position within _range blocks of the player with two blocks of air above it.
	/// </summary>
	public bool FindRandomSpawnPointNearPlayer(EntityPlayer _player, int _range, out int _x, out int _y, out int _z, int _tries)
	{
		for (int i = 0; i < _tries; i++)
		{
			_x = Utils.Fastfloor(_player.position.x) + UnityEngine.Random.Range(-_range, _range + 1);
			_z = Utils.Fastfloor(_player.position.z) + UnityEngine.Random.Range(-_range, _range + 1);
			_y = this.GetHeight(_x, _z) + 1;
			if (this.IsFreeSpawnPosition(_x, _y, _z))
			{
				return true;
			}
		}
		_x = (_y = (_z = 0));
		return false;
	}

	private bool IsFreeSpawnPosition(int _x, int _y, int _z)
	{
		return this.GetChunkFromWorldPos(_x, _y, _z) != null && _y > 1 && this.GetBlock(_x, _y - 1, _z).type != 0 && this.GetBlock(_x, _y, _z).type == 0 && this.GetBlock(_x, _y + 1, _z).type == 0 && !this.IsWithinTraderArea(new Vector3i(_x, _y, _z));
	}

	/// <summary>
	/// A free ground position at _minDistance to _maxDistance from _targetPos; with
	/// _useFlightAreas it stands on the ground, otherwise at the target's height. With
	/// _bAwayFromPlayers no player may be nearer than _minDistance.
	/// </summary>
	public bool GetRandomSpawnPositionMinMaxToPosition(Vector3 _targetPos, int _minDistance, int _maxDistance, bool _useFlightAreas, out Vector3 _position, bool _bAwayFromPlayers = false)
	{
		for (int i = 0; i < 20; i++)
		{
			Vector2 dir = UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range((float)_minDistance, (float)_maxDistance);
			int x = Utils.Fastfloor(_targetPos.x + dir.x);
			int z = Utils.Fastfloor(_targetPos.z + dir.y);
			int y = _useFlightAreas ? (this.GetHeight(x, z) + 1) : Utils.Fastfloor(_targetPos.y);
			if (this.IsFreeSpawnPosition(x, y, z) && (!_bAwayFromPlayers || this.IsAwayFromPlayers(new Vector3(x, y, z), _minDistance)))
			{
				_position = new Vector3(x + 0.5f, y, z + 0.5f);
				return true;
			}
		}
		_position = Vector3.zero;
		return false;
	}

	private bool IsAwayFromPlayers(Vector3 _pos, int _minDistance)
	{
		for (int i = 0; i < this.Players.list.Count; i++)
		{
			if ((this.Players.list[i].position - _pos).sqrMagnitude < _minDistance * _minDistance)
			{
				return false;
			}
		}
		return true;
	}

	public bool GetRandomSpawnPositionMinMaxToRandomPlayer(int _minDistance, int _maxDistance, bool _bSpawnOnGround, out EntityPlayer _player, out Vector3 _position)
	{
		_player = null;
		_position = Vector3.zero;
		if (this.Players.list.Count == 0)
		{
			return false;
		}
		_player = this.Players.list[UnityEngine.Random.Range(0, this.Players.list.Count)];
		return this.GetRandomSpawnPositionMinMaxToPosition(_player.position, _minDistance, _maxDistance, _bSpawnOnGround, out _position, true);
	}

	/// <summary>
	/// A free position inside the area that is _minDistance to _maxDistance from the nearest
	/// player.
	/// </summary>
	public bool GetRandomSpawnPositionInAreaMinMaxToPlayers(Rect _area, int _minDistance, int _maxDistance, bool _bSpawnOnGround, out Vector3 _position)
	{
		for (int i = 0; i < 20; i++)
		{
			int x = Utils.Fastfloor(UnityEngine.Random.Range(_area.xMin, _area.xMax));
			int z = Utils.Fastfloor(UnityEngine.Random.Range(_area.yMin, _area.yMax));
			int y = this.GetHeight(x, z) + 1;
			Vector3 pos = new Vector3(x + 0.5f, y, z + 0.5f);
			float nearest = float.MaxValue;
			for (int j = 0; j < this.Players.list.Count; j++)
			{
				nearest = Mathf.Min(nearest, (this.Players.list[j].position - pos).magnitude);
			}
			if (nearest >= _minDistance && nearest <= _maxDistance && this.IsFreeSpawnPosition(x, y, z))
			{
				_position = pos;
				return true;
			}
		}
		_position = Vector3.zero;
		return false;
	}

	public void AddTraderArea(TraderArea _area)
	{
		this.TraderAreas.Add(_area);
	}

	public TraderArea GetTraderAreaAt(Vector3i _pos)
	{
		for (int i = 0; i < this.TraderAreas.Count; i++)
		{
			if (this.TraderAreas[i].IsWithinProtectArea(_pos))
			{
				return this.TraderAreas[i];
			}
		}
		return null;
	}

	public bool IsWithinTraderArea(Vector3i _pos)
	{
		return this.GetTraderAreaAt(_pos) != null;
	}

	public bool CanPlaceBlockAt(Vector3i _pos, PersistentPlayerData _ppLocal)
	{
		return !this.IsWithinTraderArea(_pos);
	}

	public bool CanPlaceLandProtectionBlockAt(Vector3i _pos, PersistentPlayerData _ppLocal)
	{
		return this.CanPlaceBlockAt(_pos, _ppLocal);
	}

	/// <summary>
	/// The position moved inside the chunks the world may hold.
	/// </summary>
	public Vector3 ClampToValidWorldPos(Vector3 _pos)
	{
		ChunkCluster cluster = this.ChunkCache;
		_pos.x = Mathf.Clamp(_pos.x, (float)cluster.ChunkMinPos.x * 16f, (float)cluster.ChunkMaxPos.x * 16f + 15f);
		_pos.y = Mathf.Clamp(_pos.y, 0f, 255f);
		_pos.z = Mathf.Clamp(_pos.z, (float)cluster.ChunkMinPos.y * 16f, (float)cluster.ChunkMaxPos.y * 16f + 15f);
		return _pos;
	}

	public Vector2 ClampToValidWorldPosForMap(Vector2 _pos)
	{
		Vector3 pos = this.ClampToValidWorldPos(new Vector3(_pos.x, 0f, _pos.y));
		return new Vector2(pos.x, pos.z);
	}

	public DynamicPrefabDecorator GetDynamicPrefabDecorator()
	{
		return this.ChunkCache.ChunkProvider.GetDynamicPrefabDecorator();
	}

	public StaticEntitySpawnerDecorator GetDynamicEntitySpawnerDecorator()
	{
		return this.ChunkCache.ChunkProvider.GetDynamicEntitySpawnerDecorator();
	}

	public SpawnPointList GetSpawnPointList()
	{
		return this.spawnPoints;
	}
}
