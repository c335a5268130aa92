using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recalculates chunk light maps at once: of every loaded chunk, or of the chunks around the
/// players (whose models then take the new light).
/// </summary>
public static class UpdateLight
{
	public static void ForceUpdateAll()
	{
		World world = GameManager.Instance.World;
		relight(world, world.ChunkCache.GetChunkArrayCopySync());
	}

	public static void ForceUpdatePlayers()
	{
		World world = GameManager.Instance.World;
		List<Chunk> chunks = new List<Chunk>();
		foreach (EntityPlayer player in world.Players.list)
		{
			int x = World.toChunkXZ(Utils.Fastfloor(player.position.x));
			int z = World.toChunkXZ(Utils.Fastfloor(player.position.z));
			for (int i = -1; i <= 1; i++)
			{
				for (int j = -1; j <= 1; j++)
				{
					Chunk chunk = world.ChunkCache.GetChunkSync(x + i, z + j);
					if (chunk != null && !chunks.Contains(chunk))
					{
						chunks.Add(chunk);
					}
				}
			}
		}
		relight(world, chunks);
		foreach (UpdateLightOnPlayers model in Object.FindObjectsOfType<UpdateLightOnPlayers>())
		{
			model.ForceUpdate();
		}
	}

	// Sunlight from the sky, spread inside then across the chunks, then block light; the chunks'
	// meshes are rebuilt.
	private static void relight(World _world, List<Chunk> _chunks)
	{
		lock (_world.ChunkCache.GetSyncRoot())
		{
			LightProcessor lightProcessor = new LightProcessor(_world);
			foreach (Chunk chunk in _chunks)
			{
				chunk.ResetLights();
				chunk.RefreshSunlight();
			}
			foreach (Chunk chunk in _chunks)
			{
				lightProcessor.GenerateSunlight(chunk, false);
			}
			foreach (Chunk chunk in _chunks)
			{
				lightProcessor.GenerateSunlight(chunk, true);
			}
			foreach (Chunk chunk in _chunks)
			{
				lightProcessor.LightChunk(chunk);
				chunk.NeedsRegeneration = true;
			}
		}
	}
}
