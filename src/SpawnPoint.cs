/*
 * A start point of the world where players may spawn.
 */
using UnityEngine;

public class SpawnPoint
{
	public SpawnPosition spawnPosition;

	public SpawnPoint(Vector3i _blockPos)
	{
		this.spawnPosition = new SpawnPosition(_blockPos.ToVector3() + new Vector3(0.5f, 0f, 0.5f), 0f);
	}
}
