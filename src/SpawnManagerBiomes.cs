/*
 * Spawns at most one biome creature per Update call, in a chunk area near a spawned player, and
 * keeps each area's spawn counts and respawn locks in step with entities that leave the world. The
 * constructor hooks OnEntityUnloaded into the world's unload event, and Cleanup unhooks it. Update
 * checks the global caps, then a player near the area, then a spawn point, and then picks a biome
 * group. Each spawned entity is tagged with its chunk key and group key, which OnEntityUnloaded
 * later reads back.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManagerBiomes : SpawnManagerAbstract
{
	private World.OnEntityUnloadedDelegate m_EntityUnloadedDelegate;
	private bool m_bSkipDaytimeCheckOnce;
	private ulong stopWaterZombieSpawningUntilWorldTime;
	private Dictionary<int, int> playerAreasPreviouslyStopped = new Dictionary<int, int>();

	/// <summary>
	/// These are distance bands from players for spawn points: enemies spawn 28–54 away and animals
	/// 48–70 away.
	/// </summary>
	private const int spawnMinEnemiesFromPlayer = 28;
	private const int spawnMaxEnemiesFromPlayer = 54;
	private const int spawnMinAnimalsFromPlayer = 48;
	private const int spawnMaxAnimalsFromPlayer = 70;

	public SpawnManagerBiomes (World _world) : base (_world)
	{
		m_EntityUnloadedDelegate = new World.OnEntityUnloadedDelegate (OnEntityUnloaded);
		_world.EntityUnloadedDelegates += m_EntityUnloadedDelegate;
	}

	public void Cleanup ()
	{
		world.EntityUnloadedDelegates -= new World.OnEntityUnloadedDelegate (OnEntityUnloaded);
		this.world = null;
	}

	private void OnEntityUnloaded (Entity entity, EnumRemoveEntityReason _reason)
	{
		// Only biome-spawned entities removed as Despawned or Killed change area data; Undef and
		// Unloaded removals leave counts and locks untouched.
		if (entity.GetSpawnerSource () != EnumSpawnerSource.Biome
		    || _reason == EnumRemoveEntityReason.Undef
		    || _reason == EnumRemoveEntityReason.Unloaded)
			return;

		// A zombie past its timeToDie is ignored here, so it neither lowers the count nor starts a
		// respawn lock.
		if (entity is EntityZombie && world.worldTime > ((EntityZombie)entity).timeToDie)
			return;

		Chunk chunk = (Chunk)world.GetChunkSync (entity.GetSpawnerSourceChunkKey ());
		if (chunk == null)
			return;

		ChunkAreaBiomeSpawnData biomeSpawnData = chunk.GetChunkBiomeSpawnData ();
		if (biomeSpawnData == null)
			return;

		string group = entity.GetSpawnerSourceEntityGroupName ();

		// A despawn frees a slot in the group count, while a kill starts a respawn lock for that
		// group from the current world time.
		if (_reason == EnumRemoveEntityReason.Despawned)
		{
			biomeSpawnData.DecEntitiesSpawned (group);
		}
		else if (_reason == EnumRemoveEntityReason.Killed &&
				 EntityClass.list [entity.entityClass] != null)
		{
			biomeSpawnData.SetRespawnLocked (group, world.worldTime, world.Biomes);
		}
	}

	public override void Update (string _spawnerName, bool _bSpawnEnemyEntities, object _userData)
	{
		Update (_spawnerName, _bSpawnEnemyEntities, _userData as ChunkAreaBiomeSpawnData);
	}

	private void Update (string _spawnerName, bool _bSpawnEnemyEntities, ChunkAreaBiomeSpawnData chunkAreaSpawnData)
	{
		if (chunkAreaSpawnData == null)
			return;

		if (_bSpawnEnemyEntities)
		{
			// Enemy spawning is turned off when the enemy cap is reached or a blood moon is
			// active. The animal cap is checked only when enemies are off, and reaching it ends
			// the pass.
			if (GameStats.GetInt (EnumGameStats.EnemyCount) >= GamePrefs.GetInt (EnumGamePrefs.MaxSpawnedZombies))
			{
				_bSpawnEnemyEntities = false;
			}
		}

		if (_bSpawnEnemyEntities)
		{
			if (world.aiDirector.BloodMoonComponent.BloodMoonActive)
				_bSpawnEnemyEntities = false;
		}

		if (!_bSpawnEnemyEntities)
		{
			if (GameStats.GetInt (EnumGameStats.AnimalCount) >= GamePrefs.GetInt (EnumGamePrefs.MaxSpawnedAnimals))
			{
				return;
			}
		}

		int minDistance = _bSpawnEnemyEntities ? spawnMinEnemiesFromPlayer : spawnMinAnimalsFromPlayer;
		int maxDistance = _bSpawnEnemyEntities ? spawnMaxEnemiesFromPlayer : spawnMaxAnimalsFromPlayer;

		Vector3 worldPos = Vector3.zero;
		bool bSuccess = false;

		List<EntityPlayer> players = world.GetPlayers ();
		for (int i = 0; i < players.Count; i++)
		{
			if (!players [i].Spawned)
				continue;

			Vector3 vPlayerPos = players [i].GetPosition ();
			// The area counts only if it overlaps an 80 by 80 square centred on a spawned player;
			// a player at x=100, z=200 covers x 60–140 and z 160–240.
			Rect r = new Rect (vPlayerPos.x - 40, vPlayerPos.z - 40, 80, 80);
			if (r.Overlaps (chunkAreaSpawnData.area))
			{
				bSuccess = true;
				break;
			}
		}

		if (!bSuccess || !world.GetRandomSpawnPositionInAreaMinMaxToPlayers (chunkAreaSpawnData.area, minDistance, maxDistance, true, out worldPos))
		{
			return;
		}

		BiomeSpawnEntityGroupList biomeSpawnList = null;

		BiomeDefinition bd = world.Biomes.GetBiome (chunkAreaSpawnData.biomeId);
		if (bd == null || (biomeSpawnList = BiomeSpawningClass.list [bd.m_sBiomeName]) == null)
		{
			return;
		}

		EDaytime daytime = world.IsDaytime () ? EDaytime.Day : EDaytime.Night;

		string entityGroupRefName = null;
		int spawnListIndex = -1;

		// At most five entries are tried, starting at a random index and stepping forward with
		// wrap-around; with three entries and a start of 2, the order is 2, 0, 1, 2, 0. An entry
		// is skipped for the wrong daytime, for being an enemy group while enemies are off, for an
		// active lock, or for being at its cap.
		int rndIndex = Random.Range (0, biomeSpawnList.list.Count);
		for (int i = 0; i < 5; i++)
		{
			if (biomeSpawnList.list [rndIndex].daytime != EDaytime.Any
			    && biomeSpawnList.list [rndIndex].daytime != daytime)
			{
				rndIndex = (rndIndex + 1) % biomeSpawnList.list.Count;
				continue;
			}

			bool isCurEnemyGroup = EntityGroups.IsEnemyGroup (biomeSpawnList.list [rndIndex].entityGroupRefName);
			if (isCurEnemyGroup && !_bSpawnEnemyEntities)
			{
				rndIndex = (rndIndex + 1) % biomeSpawnList.list.Count;
				continue;
			}

			int groupMax = biomeSpawnList.list [rndIndex].maxCount;
			if (isCurEnemyGroup)
				groupMax = EntitySpawner.ModifySpawnCountByGameDifficulty (groupMax);

			// The key joins the group name, biome id and the entry's daytime, so one group is
			// counted and locked separately per biome and time slot.
			entityGroupRefName = biomeSpawnList.list [rndIndex].entityGroupRefName + chunkAreaSpawnData.biomeId + biomeSpawnList.list [rndIndex].daytime;

			ulong respawnLockedUntil = chunkAreaSpawnData.GetRespawnLockedUntilWorldTime (entityGroupRefName);
			if (respawnLockedUntil > 0 && world.worldTime < respawnLockedUntil)
			{
				rndIndex = (rndIndex + 1) % biomeSpawnList.list.Count;
				continue;
			}
			// A lock whose time has passed is cleared before the count is checked.
			if (respawnLockedUntil > 0)
			{
				chunkAreaSpawnData.ClearRespawnLocked (entityGroupRefName);
			}

			int curEntityCount = chunkAreaSpawnData.GetEntitiesSpawned (entityGroupRefName);
			if (curEntityCount >= groupMax)
			{
				rndIndex = (rndIndex + 1) % biomeSpawnList.list.Count;
				continue;
			}

			spawnListIndex = rndIndex;
			break;
		}

		if (entityGroupRefName == null || spawnListIndex == -1)
		{
			return;
		}

		int rndEntityId = EntityGroups.GetRandomFromGroup (biomeSpawnList.list [spawnListIndex].entityGroupRefName);
		float deadChance = biomeSpawnList.list [spawnListIndex].spawnDeadChance;

		// The count rises before the entity exists, and the source tag lets OnEntityUnloaded find
		// this chunk and key again.
		chunkAreaSpawnData.IncEntitiesSpawned (entityGroupRefName);
		Entity entity = EntityFactory.CreateEntity (rndEntityId, worldPos);
		entity.SetSpawnerSource (EnumSpawnerSource.Biome, chunkAreaSpawnData.chunk.Key, entityGroupRefName);
		world.SpawnEntityInWorld (entity);

		// With a spawnDeadChance of 0.25, about one spawn in four is killed straight away.
		if (deadChance > 0f && Random.value < deadChance)
		{
			entity.Kill (DamageResponse.New (true));
		}

		world.DebugAddSpawnedEntity (entity);
	}
}
