using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Air drops: every AirDropFrequency game hours (never for 0) planes fly over the players and drop
/// supply crates; SpawnAirDrop starts one at once. Keeps the crates that are in the world.
/// </summary>
public class AIDirectorAirDropComponent : AIDirectorComponent
{
	/// <summary>
	/// The entity class of supply crates (the one the supply crate console command spawns).
	/// </summary>
	public const string cSupplyCrateClass = "sleepingBag";

	private List<AIAirDrop> airDrops = new List<AIAirDrop>();

	private List<EntitySupplyCrate> supplyCrates = new List<EntitySupplyCrate>();

	private ulong nextAirDropTime;

	public override void Tick(double _dt)
	{
		int hours = GameStats.GetInt(EnumGameStats.AirDropFrequency);
		if (hours > 0 && nextAirDropTime == 0UL)
		{
			nextAirDropTime = Director.World.worldTime + (ulong)hours * 1000UL;
		}
		if (hours > 0 && Director.World.worldTime >= nextAirDropTime)
		{
			nextAirDropTime = Director.World.worldTime + (ulong)hours * 1000UL;
			SpawnAirDrop();
		}
		for (int i = airDrops.Count - 1; i >= 0; i--)
		{
			try
			{
				if (airDrops[i].Tick((float)_dt))
				{
					airDrops.RemoveAt(i);
				}
			}
			catch (Exception e)
			{
				// A drop that fails (e.g. its plane's class is missing) is given up.
				Log.Exception(e);
				airDrops.RemoveAt(i);
			}
		}
	}

	public void SpawnAirDrop()
	{
		List<EntityPlayer> players = Director.World.GetPlayers();
		if (players.Count == 0)
		{
			return;
		}
		airDrops.Add(new AIAirDrop(this, Director.World, players.ToArray()));
		Log.Out("AIDirector: air drop for " + players.Count + " players");
	}

	/// <summary>
	/// Puts a crate into the world (null when there is no crate class).
	/// </summary>
	public EntitySupplyCrate SpawnSupplyCrate(Vector3 _pos)
	{
		int classId = EntityClass.FromString(cSupplyCrateClass);
		if (!EntityClass.list.ContainsKey(classId))
		{
			return null;
		}
		EntitySupplyCrate crate = (EntitySupplyCrate)EntityFactory.CreateEntity(classId, _pos);
		Director.World.SpawnEntityInWorld(crate);
		supplyCrates.Add(crate);
		return crate;
	}

	public void RemoveSupplyCrate(int _entityId)
	{
		supplyCrates.RemoveAll(c => c.entityId == _entityId);
	}
}
