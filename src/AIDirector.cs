using System;
using System.Collections.Generic;

/// <summary>
/// Watches the players and enemies of a (server) world and decides what happens to them through
/// its components: stealth of the players, enemies sent after noises and smells, wandering hordes,
/// scouts, blood moon hordes and air drops. The world ticks it; new enemies and players are taken
/// up on the next tick and dropped when the world unloads them.
/// </summary>
public class AIDirector
{
	public enum StealthState
	{
		None,
		Hidden,
		Alert,
		Attack
	}

	[Flags]
	public enum StealthReason
	{
		None = 0,
		Seen = 1,
		Heard = 2,
		Smelled = 4
	}

	private World world;

	private List<AIDirectorComponent> components = new List<AIDirectorComponent>();

	private HashSet<int> trackedEntities = new HashSet<int>();

	private AIDirectorBloodMoonComponent bloodMoonComponent;

	public AIDirector(World _world)
	{
		world = _world;
		bloodMoonComponent = new AIDirectorBloodMoonComponent();
		AIDirectorComponent[] all = new AIDirectorComponent[]
		{
			new AIDirectorPlayerManagementComponent(),
			new AIDirectorMarkerManagementComponent(),
			new AIDirectorZombieManagementComponent(),
			new AIDirectorChunkEventComponent(),
			new AIDirectorWanderingHordeComponent(),
			new AIDirectorFeralHordeTimeFixupComponent(),
			bloodMoonComponent,
			new AIDirectorAirDropComponent()
		};
		foreach (AIDirectorComponent component in all)
		{
			component.Director = this;
			components.Add(component);
		}
		foreach (AIDirectorComponent component in components)
		{
			component.Connect();
			component.InitNewGame();
		}
		world.EntityUnloadedDelegates += onEntityUnloaded;
	}

	public World World
	{
		get
		{
			return world;
		}
	}

	public AIDirectorBloodMoonComponent BloodMoonComponent
	{
		get
		{
			return bloodMoonComponent;
		}
	}

	public T GetComponent<T>() where T : AIDirectorComponent
	{
		foreach (AIDirectorComponent component in components)
		{
			if (component is T)
			{
				return (T)component;
			}
		}
		return null;
	}

	public void Tick(double _dt)
	{
		takeUpNewEntities();
		foreach (AIDirectorComponent component in components)
		{
			component.Tick(_dt);
		}
		foreach (AIDirectorComponent component in components)
		{
			component.PostTick();
		}
	}

	/// <summary>
	/// An enemy has chosen a player to attack: the player knows it is seen.
	/// </summary>
	public void NotifyIntentToAttack(EntityEnemy _zombie, EntityPlayer _player)
	{
		AIDirectorPlayerState state;
		if (GetComponent<AIDirectorPlayerManagementComponent>().trackedPlayers.dict.TryGetValue(_player.entityId, out state))
		{
			state.StealthState = StealthState.Attack;
			state.StealthReason |= StealthReason.Seen;
		}
		if (AIDirectorConstants.DebugOutput)
		{
			Log.Out("AIDirector: " + _zombie + " is going to attack " + _player);
		}
	}

	private void takeUpNewEntities()
	{
		List<Entity> entities = world.Entities.list;
		for (int i = 0; i < entities.Count; i++)
		{
			Entity entity = entities[i];
			if (trackedEntities.Contains(entity.entityId))
			{
				continue;
			}
			if (entity is EntityPlayer)
			{
				trackedEntities.Add(entity.entityId);
				GetComponent<AIDirectorPlayerManagementComponent>().AddPlayer((EntityPlayer)entity);
			}
			else if (entity is EntityEnemy && !entity.isEntityRemote)
			{
				trackedEntities.Add(entity.entityId);
				GetComponent<AIDirectorZombieManagementComponent>().AddZombie((EntityEnemy)entity);
			}
		}
	}

	private void onEntityUnloaded(Entity _entity, EnumRemoveEntityReason _reason)
	{
		if (!trackedEntities.Remove(_entity.entityId))
		{
			return;
		}
		if (_entity is EntityPlayer)
		{
			GetComponent<AIDirectorPlayerManagementComponent>().RemovePlayer((EntityPlayer)_entity);
			bloodMoonComponent.PlayerLoggedOut((EntityPlayer)_entity);
		}
		else if (_entity is EntityEnemy)
		{
			GetComponent<AIDirectorZombieManagementComponent>().RemoveZombie((EntityEnemy)_entity);
		}
	}
}
