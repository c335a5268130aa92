using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends scouts: a small horde spawned around a place that then goes to look at it. Running scout
/// hordes are updated each tick until their spawner has done its wave.
/// </summary>
public class AIDirectorChunkEventComponent : AIDirectorComponent
{
	public const string cScoutSpawnerClass = "ScoutHorde";

	private List<AIHordeSpawner> scouts = new List<AIHordeSpawner>();

	public void SpawnScouts(Vector3 _targetPos)
	{
		EntitySpawner spawner = new EntitySpawner(cScoutSpawnerClass, Vector3i.zero, Vector3i.zero, 0);
		scouts.Add(new AIHordeSpawner(spawner, _targetPos));
		if (AIDirectorConstants.DebugOutput)
		{
			Log.Out("AIDirector: scouts sent to " + _targetPos);
		}
	}

	public override void Tick(double _dt)
	{
		for (int i = scouts.Count - 1; i >= 0; i--)
		{
			if (scouts[i].Update(Director.World))
			{
				scouts[i].Cleanup();
				scouts.RemoveAt(i);
			}
		}
	}
}
