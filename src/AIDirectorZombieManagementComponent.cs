/*
 * Tracks living enemies, each with a pooled state record. Every tick, an enemy with a tracked
 * player as attack target marks that player as seen. Otherwise the enemy looks for the strongest
 * noise or scent marker about once a second, is sent to investigate it, and raises the stealth
 * state of the player who left it. AddZombie must run before an enemy is ticked, and RemoveZombie
 * returns its record to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIDirectorZombieManagementComponent : AIDirectorComponent
{
	public DictionaryList<int, AIDirectorZombieState> trackedZombies = new DictionaryList<int, AIDirectorZombieState>();

	private MemoryPooledObject<AIDirectorZombieState> zombieStatePool = new MemoryPooledObject<AIDirectorZombieState>(256);

	public override void Tick(double _dt)
	{
		base.Tick(_dt);
		TickZombies(_dt);
	}

	public void AddZombie(EntityEnemy _zombie)
	{
		// Duplicate adds are ignored, so an enemy never holds two pooled records; a null from the
		// pool leaves the enemy untracked.
		if (!trackedZombies.dict.ContainsKey(_zombie.entityId))
		{
			AIDirectorZombieState state = zombieStatePool.Alloc(false);
			if (state != null)
			{
				trackedZombies.Add(_zombie.entityId, state.Construct(_zombie));
			}
		}
	}

	public void RemoveZombie(EntityEnemy _zombie)
	{
		if (trackedZombies.dict.TryGetValue(_zombie.entityId, out var state) && state != null)
		{
			trackedZombies.Remove(_zombie.entityId);
			state.Reset();
			// Reset runs before Free so the record drops its enemy and releases its marker
			// reference before it can be reused.
			zombieStatePool.Free(state);
		}
	}

	private void TickZombies(double dt)
	{
		for (int i = 0; i < trackedZombies.list.Count; i++)
		{
			TickZombie(trackedZombies.list[i], dt);
		}
	}

	private void TickZombie(AIDirectorZombieState state, double dt)
	{
		// Dead enemies stay tracked and keep their marker until RemoveZombie is called.
		if (state.Zombie.IsDead())
		{
			return;
		}
		Vector3 position = state.Zombie.GetPosition();
		AIDirectorPlayerManagementComponent playerManagement = Director.GetComponent<AIDirectorPlayerManagementComponent>();
		DictionaryList<int, AIDirectorPlayerState> trackedPlayers = playerManagement.trackedPlayers;
		EntityAlive attackTarget = state.Zombie.GetAttackTarget();
		// A target that is not a tracked player falls through to marker handling.
		if (attackTarget != null && trackedPlayers.dict.TryGetValue(attackTarget.entityId, out var targetPlayerState))
		{
			targetPlayerState.StealthState = AIDirector.StealthState.Attack;
			targetPlayerState.StealthReason |= AIDirector.StealthReason.Seen;
			// Clearing the marker releases its reference while the enemy is fighting.
			state.SetMarker(null, 0.0);
			// Players within 10 units of the attacked player are raised to Alert as well.
			playerManagement.SetStealthStateForPlayersInRange(attackTarget.GetPosition(), 10.0, AIDirector.StealthState.Alert, attackTarget.entityId);
		}
		else
		{
			double intensity = 0.0;
			state.nextMarkerTime -= dt;
			if (state.Marker != null)
			{
				if (state.Marker.Valid)
				{
					if (state.nextMarkerTime <= 0.0)
					{
						// The current marker's intensity, raised by 10 percent, is the starting
						// value handed by ref to FindBestMarker; for example, 0.5 becomes 0.55.
						intensity = state.Marker.IntensityForPosition(position) * 1.1;
					}
				}
				else if (state.Marker.TimeToLive <= 0f || (state.Marker.Player != null && state.Marker.Player.IsDead()))
				{
					state.SetMarker(null, 0.0);
				}
			}
			if (state.nextMarkerTime <= 0.0)
			{
				// Resets the per-enemy countdown to one second, so the marker search runs about
				// once a second rather than every tick.
				state.nextMarkerTime = 1.0;
				IAIDirectorMarker bestMarker = Director.GetComponent<AIDirectorMarkerManagementComponent>().FindBestMarker(position, ref intensity);
				if (bestMarker != null)
				{
					state.SetMarker(bestMarker, intensity);
				}
			}
			// A command is sent only when the chosen marker changes, including a change to null.
			if (state.Marker != state.Zombie.CurrentDirectorMarker)
			{
				state.Zombie.DirectorCommandInvestigateMarker(state.Marker);
			}
			// Distractions, markers without a player, and untracked players raise no stealth
			// state.
			if (state.Marker == null || state.Marker.IsDistraction || !(state.Marker.Player != null) || !trackedPlayers.dict.TryGetValue(state.Marker.Player.entityId, out var markerPlayerState))
			{
				return;
			}
			// The state only moves up to Alert; a higher state is kept.
			if (markerPlayerState.StealthState < AIDirector.StealthState.Alert)
			{
				markerPlayerState.StealthState = AIDirector.StealthState.Alert;
			}
			// Priority 0 counts as smell, and any other priority counts as hearing.
			if (state.Marker.Priority == 0)
			{
				markerPlayerState.StealthReason |= AIDirector.StealthReason.Smelled;
			}
			else
			{
				markerPlayerState.StealthReason |= AIDirector.StealthReason.Heard;
			}
		}
	}
}
