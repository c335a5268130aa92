/*
 * Runs a wandering horde. A group is spawned near a start point, and each ground enemy is steered
 * either straight to an end point or, when the horde is aggressive, first to a pit stop where it
 * lingers about 90 seconds before moving on. Update is called with the world and elapsed time: it
 * spawns through SpawnHorde, advances each enemy in UpdateHorde, and fires the arrived callback
 * when the end time passes or spawning is done and A.CollectionUtils.IsNullOrEmpty holds for the enemy list. Enemies that
 * die, fight, follow a marker or get a new goal leave the list and are counted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIWanderingHordeSpawner
{
	public delegate void HordeArrivedDelegate();

	private enum HordeZombieState
	{
		ToPitStop,
		AtPitStop,
		ToEndPos
	}

	private class HordeZombie
	{
		public EntityEnemy zombie;

		public float pitStopTimer;

		public Vector3 target;

		public HordeZombieState state;
	}

	private EntitySpawner spawner;

	private List<HordeZombie> hordeZombies = new List<HordeZombie>();

	private Vector3 startPos;

	private Vector3 pitStop;

	private Vector3 endPos;

	private ulong endTime;

	private int numPlayers;

	private int day;

	private int exitedCount;

	private bool aggressive;

	private HordeArrivedDelegate arrivedEvent;

	private static EntitySpawner.ES_CheckSpawnPrecondition checkSpawnPrecondition;

	private static EntitySpawner.ES_ModifySpawnCount modifySpawnCount;

	public AIWanderingHordeSpawner(HordeArrivedDelegate arrivedEvent, EntitySpawner spawner, int day, ulong endTime, Vector3 startPos, Vector3 pitStop, Vector3 endPos, int numPlayers, bool aggressive)
	{
		this.spawner = spawner;
		this.startPos = startPos;
		this.pitStop = pitStop;
		this.endPos = endPos;
		this.day = day;
		this.numPlayers = numPlayers;
		this.aggressive = aggressive;
		this.endTime = endTime;
		this.arrivedEvent = arrivedEvent;
	}

	private bool SpawnHorde(World world)
	{
		// Once a wave has begun, no further spawning happens, and returning true lets Update check
		// whether the horde is finished.
		if (spawner.CurrentWave > 0)
		{
			return true;
		}
		if (GameStats.GetInt(EnumGameStats.EnemyCount) >= GamePrefs.GetInt(EnumGamePrefs.MaxSpawnedZombies))
		{
			// At the enemy cap a calm horde reports done, while an aggressive one keeps waiting to
			// spawn.
			return !aggressive;
		}
		List<Entity> spawnedEntities = new List<Entity>();
		spawner.SpawnManually(world, day, _showSpawnWarnings: true, (checkSpawnPrecondition != null) ? checkSpawnPrecondition : (checkSpawnPrecondition = AlwaysAllowSpawn), delegate(EntitySpawner _spawner, EntityPlayer _player, out EntityPlayer _targetPlayer, out Vector3 _position)
		{
			_targetPlayer = null;
			// Both branches spawn 2 to 6 units from the start point, so time of day and the
			// running setting change nothing here.
			return (!world.IsDaytime() && GamePrefs.GetInt(EnumGamePrefs.ZombiesRun) != 1) ? world.GetRandomSpawnPositionMinMaxToPosition(startPos, 2, 6, _useFlightAreas: true, out _position) : world.GetRandomSpawnPositionMinMaxToPosition(startPos, 2, 6, _useFlightAreas: true, out _position);
		}, (modifySpawnCount != null) ? modifySpawnCount : (modifySpawnCount = KeepSpawnCount), spawnedEntities);
		foreach (Entity spawned in spawnedEntities)
		{
			EntityEnemy entityEnemy = spawned as EntityEnemy;
			if (entityEnemy != null && !(entityEnemy is EntityFlying))
			{
				entityEnemy.IsHordeZombie = true;
				entityEnemy.isFeral = aggressive;
				entityEnemy.bIsChunkObserver = true;
				// Aggressive hordes aim 6 units from the pit stop; calm ones head straight for the
				// end point.
				HordeZombie hordeZombie = new HordeZombie
				{
					zombie = entityEnemy,
					target = RandomPos(aggressive ? pitStop : endPos, 6f),
					state = ((!aggressive) ? HordeZombieState.ToEndPos : HordeZombieState.ToPitStop)
				};
				entityEnemy.SetInvestigatePosition(hordeZombie.target, 6000);
				hordeZombies.Add(hordeZombie);
				Log.Out("Horde zombie spawned: " + entityEnemy + "  Feral: ");
			}
		}
		return spawner.CurrentWave > 0;
	}

	private void UpdateHorde(float dt)
	{
		int i = 0;
		while (i < hordeZombies.Count)
		{
			HordeZombie hordeZombie = hordeZombies[i];
			// Enemies that died, were drawn to a marker, or have an attack target drop out of the
			// horde.
			bool leavesHorde = hordeZombie.zombie.IsDead() || hordeZombie.zombie.CurrentDirectorMarker != null || hordeZombie.zombie.GetAttackTarget() != null;
			if (!leavesHorde)
			{
				if (hordeZombie.state == HordeZombieState.ToPitStop || hordeZombie.state == HordeZombieState.ToEndPos)
				{
					if (hordeZombie.zombie.HasInvestigatePosition)
					{
						// A different investigate position means the enemy was given a new goal,
						// so it leaves and loses its horde flags; otherwise the target is set
						// again to keep it current.
						if (hordeZombie.zombie.InvestigatePosition != hordeZombie.target)
						{
							leavesHorde = true;
							hordeZombie.zombie.IsHordeZombie = false;
							hordeZombie.zombie.bIsChunkObserver = false;
							if (AIDirectorConstants.DebugOutput)
							{
								Log.Out(hordeZombie.zombie + " has completed its path with a new target, despawning.");
							}
						}
						else
						{
							hordeZombie.zombie.SetInvestigatePosition(hordeZombie.target, 6000);
						}
					}
					else if (hordeZombie.state == HordeZombieState.ToPitStop)
					{
						if (AIDirectorConstants.DebugOutput)
						{
							Log.Out(hordeZombie.zombie + " has completed its path to the pitstop, acquiring new target.");
						}
						// Losing the investigate position counts as arrival; at the pit stop the
						// enemy then waits 90 to 94 seconds.
						hordeZombie.pitStopTimer = 90f + UnityEngine.Random.value * 4f;
						hordeZombie.state = HordeZombieState.AtPitStop;
					}
					else
					{
						// Arriving at the end point ends the enemy's part in the horde.
						leavesHorde = true;
					}
				}
				else
				{
					hordeZombie.pitStopTimer -= dt;
					// Keeps the enemy from despawning while it waits.
					hordeZombie.zombie.ResetDespawnTime();
					if (hordeZombie.pitStopTimer <= 0f && hordeZombie.zombie.GetAttackTarget() == null)
					{
						if (AIDirectorConstants.DebugOutput)
						{
							Log.Out(hordeZombie.zombie + " has been feral for too long and is returning to a path.");
						}
						// When the wait ends, the enemy heads for a point 6 units from the end
						// point and stops counting as a horde enemy, though it stays in the list.
						hordeZombie.state = HordeZombieState.ToEndPos;
						hordeZombie.target = RandomPos(endPos, 6f);
						hordeZombie.zombie.SetInvestigatePosition(hordeZombie.target, 6000);
						hordeZombie.zombie.IsHordeZombie = false;
					}
				}
			}
			if (leavesHorde)
			{
				if (AIDirectorConstants.DebugOutput)
				{
					Log.Out(hordeZombie.zombie + " has exited the stream.");
				}
				exitedCount++;
				// The index is not advanced after RemoveAt, because the next entry shifts into
				// slot i.
				hordeZombies.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
	}

	public void Cleanup()
	{
		// Only the flags are cleared; the list itself is kept.
		for (int i = 0; i < hordeZombies.Count; i++)
		{
			HordeZombie hordeZombie = hordeZombies[i];
			hordeZombie.zombie.IsHordeZombie = false;
			hordeZombie.zombie.bIsChunkObserver = false;
		}
	}

	public bool Update(World world, float dt)
	{
		if (A.CollectionUtils.IsNullOrEmpty(world.GetPlayers()))
		{
			return true;
		}
		// Reaching the end time counts as arrival even if enemies are still walking.
		if (world.worldTime >= endTime)
		{
			if (arrivedEvent != null)
			{
				arrivedEvent();
			}
			return true;
		}
		if (SpawnHorde(world) && A.CollectionUtils.IsNullOrEmpty(hordeZombies))
		{
			if (arrivedEvent != null)
			{
				arrivedEvent();
			}
			return true;
		}
		UpdateHorde(dt);
		return false;
	}

	public static Vector3 RandomPos(Vector3 target, float radius)
	{
		// Normalizing puts the point on the circle's edge, exactly radius units away in the
		// horizontal plane; for radius 6 and direction (0.6, 0.8), the offset is (3.6, 0, 4.8).
		Vector2 offset = UnityEngine.Random.insideUnitCircle.normalized * radius;
		return target + new Vector3(offset.x, 0f, offset.y);
	}

	private static bool AlwaysAllowSpawn(EntitySpawner _spawner, out EntityPlayer _player)
	{
		_player = null;
		return true;
	}

	/// <summary>
	/// Leaves the spawner's count unchanged.
	/// </summary>
	private static int KeepSpawnCount(EntitySpawner _spawner, int _count)
	{
		return _count;
	}
}
