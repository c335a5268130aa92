using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends wandering hordes past the players: about once a day (and every third day a feral,
/// aggressive one) a horde spawns 80 blocks from a random player, walks near it (a feral horde
/// stops there a while) and on to the other side. Each horde lasts at most two game hours; its
/// start is kept loaded (as an air drop's landing spots are) while it is under way.
/// </summary>
public class AIDirectorWanderingHordeComponent : AIDirectorComponent
{
	public const string cSpawnerClass = "WanderingHorde";

	private const float cStartDistance = 80f;

	private const ulong cHordeDuration = 2000UL;

	public ulong NextFeralHordeTime;

	private ulong nextHordeTime;

	private List<AIWanderingHordeSpawner> hordes = new List<AIWanderingHordeSpawner>();

	private List<ChunkManager.ChunkObserver> startObservers = new List<ChunkManager.ChunkObserver>();

	public override void Tick(double _dt)
	{
		World world = Director.World;
		if (nextHordeTime == 0UL)
		{
			// First tick of the game (its time is known by now).
			nextHordeTime = world.worldTime + nextDelay();
			NextFeralHordeTime = System.Math.Max(NextFeralHordeTime, world.worldTime + 3 * 24000UL);
		}
		for (int i = hordes.Count - 1; i >= 0; i--)
		{
			if (hordes[i].Update(world, (float)_dt))
			{
				hordes[i].Cleanup();
				hordes.RemoveAt(i);
				world.GetGameManager().RemoveChunkObserver(startObservers[i]);
				startObservers.RemoveAt(i);
			}
		}
		if (world.worldTime >= NextFeralHordeTime)
		{
			NextFeralHordeTime = world.worldTime + 3 * 24000UL;
			nextHordeTime = world.worldTime + nextDelay();
			SpawnWanderingHorde(true);
		}
		else if (world.worldTime >= nextHordeTime)
		{
			nextHordeTime = world.worldTime + nextDelay();
			SpawnWanderingHorde(false);
		}
	}

	public void SpawnWanderingHorde(bool _feral)
	{
		World world = Director.World;
		List<EntityPlayer> players = world.GetPlayers();
		if (players.Count == 0 || !GameStats.GetBool(EnumGameStats.IsSpawnEnemies))
		{
			return;
		}
		EntityPlayer player = players[Random.Range(0, players.Count)];
		Vector2 dir = Random.insideUnitCircle.normalized;
		Vector3 across = new Vector3(dir.x, 0f, dir.y) * cStartDistance;
		Vector3 start = groundAt(world, player.GetPosition() - across);
		Vector3 pitStop = groundAt(world, player.GetPosition() + new Vector3(dir.y, 0f, -dir.x) * 10f);
		Vector3 end = groundAt(world, player.GetPosition() + across);
		EntitySpawner spawner = new EntitySpawner(cSpawnerClass, Vector3i.zero, Vector3i.zero, 0);
		int day = GameUtils.WorldTimeToDays(world.worldTime);
		hordes.Add(new AIWanderingHordeSpawner(null, spawner, day, world.worldTime + cHordeDuration, start, pitStop, end, players.Count, _feral));
		startObservers.Add(world.GetGameManager().AddChunkObserver(start, false, 1, -1));
		if (AIDirectorConstants.DebugOutput)
		{
			Log.Out("AIDirector: wandering horde" + (_feral ? " (feral)" : string.Empty) + " from " + start + " over " + pitStop + " to " + end);
		}
	}

	public void DisplayWanderingHordeTime()
	{
		ulong now = Director.World.worldTime;
		ulong next = nextHordeTime > now ? nextHordeTime - now : 0UL;
		SdtdConsole.Instance.Output("Next wandering horde in " + next / 1000UL + " game hours " + next % 1000UL * 60UL / 1000UL + " minutes, " + hordes.Count + " under way.");
	}

	private static ulong nextDelay()
	{
		return (ulong)Random.Range(18000, 30000);
	}

	// The ground's height there, with its chunk loaded for it.
	private static Vector3 groundAt(World _world, Vector3 _pos)
	{
		int x = Utils.Fastfloor(_pos.x);
		int z = Utils.Fastfloor(_pos.z);
		_world.ChunkCache.ChunkProvider.RequestChunk(World.toChunkXZ(x), World.toChunkXZ(z));
		_pos.y = _world.GetHeight(x, z) + 1;
		return _pos;
	}
}
