/*
 * The world's start points.
 */
using System.Collections.Generic;

public class SpawnPointList : List<SpawnPoint>
{
	/// <summary>
	/// The start point in the given block, or null.
	/// </summary>
	public SpawnPoint Find(Vector3i _blockPos)
	{
		for (int i = 0; i < this.Count; i++)
		{
			if (World.worldToBlockPos(this[i].spawnPosition.position) == _blockPos)
			{
				return this[i];
			}
		}
		return null;
	}
}
