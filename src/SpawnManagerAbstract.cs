/*
 * Base for spawn managers: it holds the world, and Update runs one spawning pass.
 */
using UnityEngine;

public abstract class SpawnManagerAbstract
{
	protected World world;

	public abstract void Update(string _spawnerName, bool _bSpawnEnemyEntities, object _userData);

	public SpawnManagerAbstract(World _world)
	{
		world = _world;
	}
}
