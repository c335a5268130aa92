/*
 * Spawns one horde through an EntitySpawner around a target spot and sends each ground enemy it
 * produces to investigate near that spot. The enemies are remembered so Cleanup can clear their
 * horde flags. Update is called repeatedly and returns true once the spawner has a wave under way,
 * or when spawning is skipped at the enemy cap or by the player check.
 */
using GamePath;
using System.Collections.Generic;
using UnityEngine;

public class AIHordeSpawner
{
	private EntitySpawner entitySpawner;

	private List<EntityEnemy> hordeZombies = new List<EntityEnemy>();

	public Vector3 targetPos;

	private static EntitySpawner.ES_CheckSpawnPrecondition checkSpawnPrecondition;

	public EntitySpawner spawner => entitySpawner;

	public AIHordeSpawner(EntitySpawner spawner, Vector3 targetPos)
	{
		entitySpawner = spawner;
		this.targetPos = targetPos;
	}

	public bool Update(World world)
	{
		if (A.CollectionUtils.IsNullOrEmpty(world.GetPlayers()) || GameStats.GetInt(EnumGameStats.EnemyCount) >= GamePrefs.GetInt(EnumGamePrefs.MaxSpawnedZombies))
		{
			return true;
		}
		List<Entity> spawned = new List<Entity>();
		entitySpawner.SpawnManually(world, GameUtils.WorldTimeToDays(world.worldTime), _showSpawnWarnings: true, (checkSpawnPrecondition != null) ? checkSpawnPrecondition : (checkSpawnPrecondition = AlwaysAllowSpawn), delegate(EntitySpawner _spawner, EntityPlayer _player, out EntityPlayer _targetPlayer, out Vector3 _position)
		{
			_targetPlayer = null;
			// At night, unless the ZombiesRun setting is 1, enemies appear 55 to 70 units from the
			// target instead of 30 to 40.
			return (!world.IsDaytime() && GamePrefs.GetInt(EnumGamePrefs.ZombiesRun) != 1) ? world.GetRandomSpawnPositionMinMaxToPosition(targetPos, 55, 70, _useFlightAreas: true, out _position) : world.GetRandomSpawnPositionMinMaxToPosition(targetPos, 30, 40, _useFlightAreas: true, out _position);
		}, null, spawned);
		foreach (Entity item in spawned)
		{
			EntityEnemy entityEnemy = item as EntityEnemy;
			// Flying enemies are spawned but not steered or recorded.
			if (entityEnemy != null && !(entityEnemy is EntityFlying))
			{
				entityEnemy.IsHordeZombie = true;
				entityEnemy.bIsChunkObserver = true;
				// Each enemy aims at a point exactly 3 units from the target on a random bearing,
				// which spreads the horde around the spot.
				entityEnemy.SetInvestigatePosition(AIWanderingHordeSpawner.RandomPos(targetPos, 3f), 2400);
				hordeZombies.Add(entityEnemy);
			}
		}
		return entitySpawner.CurrentWave > 0;
	}

	public void Cleanup()
	{
		foreach (EntityEnemy item in hordeZombies)
		{
			item.IsHordeZombie = false;
			item.bIsChunkObserver = false;
		}
		hordeZombies.Clear();
	}

	/// <summary>
	/// The delegate is stored in a static field on first use, so it is created only once.
	/// </summary>
	private static bool AlwaysAllowSpawn(EntitySpawner _spawner, out EntityPlayer _player)
	{
		_player = null;
		return true;
	}
}
