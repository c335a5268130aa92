using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Spawns creatures of its spawner class in waves: a wave has a count drawn from the class (scaled
/// by the game difficulty unless the caller changes it), spawned one by one with the class's delay
/// and limit of creatures alive; when a wave is spawned and dead, the next one follows after its
/// delay. The caller decides whether it may spawn now and where. CurrentWave counts the waves
/// spawned so far. Keeps the ids of the creatures it spawned that are still about.
/// </summary>
public class EntitySpawner
{
	public delegate bool ES_CheckSpawnPrecondition(EntitySpawner _es, out EntityPlayer _player);

	public delegate bool ES_GetSpawnPosition(EntitySpawner _es, EntityPlayer _player, out EntityPlayer _targetPlayer, out Vector3 _position);

	public delegate int ES_ModifySpawnCount(EntitySpawner _es, int _count);

	private const byte cSaveVersion = 1;

	public string entitySpawnerClassName;

	public Vector3i position;

	public Vector3i size;

	public int triggerDiameter;

	public bool bCaveSpawn;

	private int currentWave;

	private int spawnedThisWave;

	/// <summary>
	/// -1 until the first wave starts.
	/// </summary>
	private int totalThisWave = -1;

	private float timeNextSpawn;

	private EntityGroupSpawnState groupState;

	private List<int> entityIdsSpawned = new List<int>();

	public EntitySpawner()
	{
	}

	public EntitySpawner(string _className, Vector3i _position, Vector3i _size, int _triggerDiameter) : this(_className, _position, _size, _triggerDiameter, null)
	{
	}

	/// <summary>
	/// _entityIdsSpawned: creatures of an earlier spawner this one keeps track of.
	/// </summary>
	public EntitySpawner(string _className, Vector3i _position, Vector3i _size, int _triggerDiameter, List<int> _entityIdsSpawned)
	{
		entitySpawnerClassName = _className;
		position = _position;
		size = _size;
		triggerDiameter = _triggerDiameter;
		if (_entityIdsSpawned != null)
		{
			entityIdsSpawned.AddRange(_entityIdsSpawned);
		}
	}

	public int CurrentWave
	{
		get
		{
			return currentWave;
		}
	}

	public List<int> GetEntityIdsSpaned()
	{
		return entityIdsSpawned;
	}

	/// <summary>
	/// Scales a spawn count by the game difficulty: half at the easiest, as it is at normal (2),
	/// up to 1.75 times at the hardest; never below one for a count above zero.
	/// </summary>
	public static int ModifySpawnCountByGameDifficulty(int _count)
	{
		if (_count <= 0)
		{
			return _count;
		}
		float factor = 0.5f + 0.25f * GameStats.GetInt(EnumGameStats.GameDifficulty);
		return Mathf.Max(1, Mathf.RoundToInt(_count * factor));
	}

	/// <summary>
	/// Spawns at most one creature now if the class, the time of day, the wave and the callbacks
	/// allow it; what it spawns is added to _spawned.
	/// </summary>
	public void SpawnManually(World _world, int _day, bool _showSpawnWarnings, ES_CheckSpawnPrecondition _checkSpawnPrecondition, ES_GetSpawnPosition _getSpawnPosition, ES_ModifySpawnCount _modifySpawnCount, List<Entity> _spawned)
	{
		EntitySpawnerClassForDay forDay;
		if (!EntitySpawnerClass.list.TryGetValue(entitySpawnerClassName, out forDay))
		{
			if (_showSpawnWarnings)
			{
				Log.Warning("Entity spawner class '" + entitySpawnerClassName + "' not found");
			}
			return;
		}
		EntitySpawnerClass esc = forDay.Day(_day);
		entityIdsSpawned.RemoveAll(id => { Entity e = _world.GetEntity(id); return e == null || e.IsDead(); });
		if (esc.spawnAtTimeOfDay != EDaytime.Any && (esc.spawnAtTimeOfDay == EDaytime.Day) != _world.IsDaytime())
		{
			return;
		}
		if (totalThisWave < 0 || spawnedThisWave >= totalThisWave)
		{
			bool waveStillAbout = totalThisWave >= 0 && (entityIdsSpawned.Count > 0 || Time.time < timeNextSpawn);
			if (waveStillAbout || (esc.numberOfWaves > 0 && currentWave >= esc.numberOfWaves))
			{
				return;
			}
			int count = Random.Range(esc.totalPerWaveMin, esc.totalPerWaveMax + 1);
			totalThisWave = _modifySpawnCount != null ? _modifySpawnCount(this, count) : ModifySpawnCountByGameDifficulty(count);
			spawnedThisWave = 0;
			groupState = new EntityGroupSpawnState(esc.entityGroupName);
		}
		if (Time.time < timeNextSpawn || (esc.totalAlive > 0 && entityIdsSpawned.Count >= esc.totalAlive))
		{
			return;
		}
		EntityPlayer player;
		EntityPlayer targetPlayer;
		Vector3 pos;
		if (!_checkSpawnPrecondition(this, out player))
		{
			return;
		}
		if (!_getSpawnPosition(this, player, out targetPlayer, out pos))
		{
			if (_showSpawnWarnings)
			{
				Log.Warning("Entity spawner '" + entitySpawnerClassName + "' found no place to spawn");
			}
			return;
		}
		int classId = groupState.GetRandomFromGroup();
		if (classId == -1)
		{
			return;
		}
		groupState.DidSpawn(classId);
		Entity entity = EntityFactory.CreateEntity(classId, pos);
		entity.SetSpawnerSource(forDay.bDynamicSpawner ? EnumSpawnerSource.Dynamic : EnumSpawnerSource.StaticSpawner);
		_world.SpawnEntityInWorld(entity);
		EntityAlive alive = entity as EntityAlive;
		if (alive != null && esc.bTerritorial)
		{
			alive.setHomeArea(position, esc.territorialRange);
		}
		if (alive != null && esc.bAttackPlayerImmediately && targetPlayer != null)
		{
			alive.SetAttackTarget(targetPlayer, 12000);
		}
		entityIdsSpawned.Add(entity.entityId);
		if (_spawned != null)
		{
			_spawned.Add(entity);
		}
		timeNextSpawn = Time.time + esc.delayBetweenSpawns;
		if (++spawnedThisWave >= totalThisWave)
		{
			currentWave++;
			timeNextSpawn = Time.time + esc.delayToNextWave;
		}
		_world.DebugAddSpawnedEntity(entity);
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(cSaveVersion);
		_bw.Write(entitySpawnerClassName);
		_bw.Write(position.x);
		_bw.Write(position.y);
		_bw.Write(position.z);
		_bw.Write(size.x);
		_bw.Write(size.y);
		_bw.Write(size.z);
		_bw.Write(triggerDiameter);
		_bw.Write(bCaveSpawn);
		_bw.Write(currentWave);
		_bw.Write(entityIdsSpawned.Count);
		foreach (int id in entityIdsSpawned)
		{
			_bw.Write(id);
		}
	}

	public void Read(BinaryReader _br)
	{
		_br.ReadByte();
		entitySpawnerClassName = _br.ReadString();
		position = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		size = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		triggerDiameter = _br.ReadInt32();
		bCaveSpawn = _br.ReadBoolean();
		currentWave = _br.ReadInt32();
		entityIdsSpawned.Clear();
		for (int i = _br.ReadInt32(); i > 0; i--)
		{
			entityIdsSpawned.Add(_br.ReadInt32());
		}
	}
}
