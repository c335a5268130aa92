using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Biome spawning of one chunk area: its area (x/z), its biome and, per spawn key (group, biome,
/// time of day), how many creatures it has out and until when it may not respawn them after one
/// was killed.
/// </summary>
public class ChunkAreaBiomeSpawnData
{
	public Chunk chunk;

	public byte biomeId;

	public Rect area;

	private Dictionary<string, int> entitiesSpawned = new Dictionary<string, int>();

	private Dictionary<string, ulong> respawnLockedUntil = new Dictionary<string, ulong>();

	public ChunkAreaBiomeSpawnData(Chunk _chunk, byte _biomeId, Rect _area)
	{
		chunk = _chunk;
		biomeId = _biomeId;
		area = _area;
	}

	public int GetEntitiesSpawned(string _key)
	{
		int count;
		entitiesSpawned.TryGetValue(_key, out count);
		return count;
	}

	public void IncEntitiesSpawned(string _key)
	{
		entitiesSpawned[_key] = GetEntitiesSpawned(_key) + 1;
	}

	public void DecEntitiesSpawned(string _key)
	{
		entitiesSpawned[_key] = Mathf.Max(GetEntitiesSpawned(_key) - 1, 0);
	}

	public ulong GetRespawnLockedUntilWorldTime(string _key)
	{
		ulong until;
		respawnLockedUntil.TryGetValue(_key, out until);
		return until;
	}

	/// <summary>
	/// A creature of the key was killed: the key's count goes down and it may respawn once the
	/// respawn delay its biome gives the group has passed.
	/// </summary>
	public void SetRespawnLocked(string _key, ulong _worldTime, WorldBiomes _biomes)
	{
		DecEntitiesSpawned(_key);
		BiomeDefinition biome = _biomes.GetBiome(biomeId);
		BiomeSpawnEntityGroupList groups;
		if (biome == null || !BiomeSpawningClass.list.TryGetValue(biome.m_sBiomeName, out groups))
		{
			return;
		}
		foreach (BiomeSpawnEntityGroupData group in groups.list)
		{
			if (group.entityGroupRefName + biomeId + group.daytime == _key)
			{
				respawnLockedUntil[_key] = _worldTime + (ulong)group.respawnDelayInWorldTime;
				return;
			}
		}
	}

	public void ClearRespawnLocked(string _key)
	{
		respawnLockedUntil.Remove(_key);
	}
}
