using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Entities on the running dedicated server: the console's spawn, list and kill commands, and an
/// enemy's AI from its entity class: it finds a player, walks up to it, hits it, and breaks the
/// blocks in its way.
/// </summary>
public class EntityTests
{
	private static List<string> run(string _command)
	{
		return SdtdConsole.Instance.ExecuteSync(_command, null);
	}

	// A zombie on the ground _distance blocks east of the player, looking at it.
	private static EntityAlive zombieBeside(EntityPlayer _player, int _distance)
	{
		World world = GameManager.Instance.World;
		int x = Utils.Fastfloor(_player.position.x) + _distance;
		int z = Utils.Fastfloor(_player.position.z);
		Vector3 pos = new Vector3(x + 0.5f, world.GetHeight(x, z) + 1, z + 0.5f);
		EntityAlive zombie = (EntityAlive)EntityFactory.CreateEntity(EntityClass.FromString("zombieMale"), pos, new Vector3(0f, -90f, 0f));
		world.SpawnEntityInWorld(zombie);
		return zombie;
	}

	[Fact]
	public void SpawnEntityMakesAnEnemyThatListentsListsAndWhoseAITicks()
	{
		TestGame.SpawnPlayer("Spawner");
		TestGame.ClearCreatures();
		Assert.Contains("Spawned entity zombieMale", run("spawnentity Spawner zombieMale"));
		EntityAlive zombie = (EntityAlive)GameManager.Instance.World.Entities.list.Find(e => e is EntityZombie);
		Assert.Contains(run("listents"), line => line.Contains("id=" + zombie.entityId + ", EntityZombie[zombieMale]"));
		Vector3 start = zombie.position;
		for (int i = 0; i < 60 && (zombie.position - start).sqrMagnitude < 1f; i++)
		{
			TestGame.Frames(20);
		}
		// Only its tasks (wandering, or going for the player) move it.
		Assert.True((zombie.position - start).sqrMagnitude >= 1f);
		Assert.Contains("Entity 'nothing' not found.", run("spawnentity Spawner nothing"));
		TestGame.ClearCreatures();
	}

	[Fact]
	public void KillAndKillAllRemoveEntities()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		TestGame.ClearCreatures();
		EntityAlive first = zombieBeside(player, 6);
		EntityAlive second = zombieBeside(player, -6);
		Assert.Contains("Killed " + first.entityId, run("k " + first.entityId));
		Assert.True(first.IsDead());
		Assert.False(second.IsDead());
		run("ka");
		Assert.True(second.IsDead());
		Assert.False(player.IsDead());
		TestGame.Frames(120);
		Assert.Null(GameManager.Instance.World.GetEntity(first.entityId));
		Assert.Null(GameManager.Instance.World.GetEntity(second.entityId));
		Assert.NotNull(GameManager.Instance.World.GetEntity(player.entityId));
		Assert.Contains("No entity found with that player name or id.", run("k 999999"));
	}

	[Fact]
	public void AnEnemyBesideAPlayerTargetsItGoesToItAndHitsIt()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		TestGame.ClearCreatures();
		EntityAlive zombie = zombieBeside(player, 4);
		for (int i = 0; i < 40 && zombie.GetAttackTarget() == null; i++)
		{
			TestGame.Frames(1);
		}
		// Every test's player joins at the same place, so any of them may be the one it takes.
		EntityAlive target = zombie.GetAttackTarget();
		Assert.IsAssignableFrom<EntityPlayer>(target);
		float distance = zombie.GetDistance(target);
		int health = target.Health;
		TestGame.Frames(100);
		Assert.True(zombie.GetDistance(target) < distance - 1f);
		Assert.True(target.Health < health);
		TestGame.ClearCreatures();
	}

	[Fact]
	public void AnEnemyBreaksTheBlockInItsWay()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		TestGame.ClearCreatures();
		World world = GameManager.Instance.World;
		EntityAlive zombie = zombieBeside(player, 4);
		// A ring of wood around the player, three blocks high.
		Vector3i centre = World.worldToBlockPos(player.position);
		List<Vector3i> ring = new List<Vector3i>();
		for (int x = -2; x <= 2; x++)
		{
			for (int z = -2; z <= 2; z++)
			{
				for (int y = 0; y < 3 && (x * x == 4 || z * z == 4); y++)
				{
					ring.Add(centre + new Vector3i(x, y, z));
					world.SetBlock(0, ring[ring.Count - 1], Block.GetBlockValue("woodBlock"), true, false);
				}
			}
		}
		zombie.SetAttackTarget(player, 1200);
		bool broken = false;
		for (int i = 0; i < 60 && !broken; i++)
		{
			TestGame.Frames(20);
			broken = ring.Exists(pos => world.GetBlock(pos).type == 0);
		}
		ring.ForEach(pos => world.SetBlock(0, pos, BlockValue.Air, true, false));
		TestGame.ClearCreatures();
		Assert.True(broken);
	}

	[Fact]
	public void RaysMeetTheFirstBlockOrEntityButNotTheOneTheyStartIn()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		TestGame.ClearCreatures();
		World world = GameManager.Instance.World;
		EntityAlive target = zombieBeside(player, 3);
		EntityAlive caster = zombieBeside(player, 6);
		Ray ray = new Ray(caster.getHeadPosition(), target.getHeadPosition() - caster.getHeadPosition());
		Assert.True(Voxel.Raycast(world, ray, 5f, false, false));
		Assert.Equal("E_BP_Body", Voxel.voxelRayHitInfo.tag);
		Assert.Same(target.transform, Voxel.voxelRayHitInfo.transform);
		// A model on the layer that rays ignore is passed through.
		int layer = target.GetModelLayer();
		target.SetModelLayer(2);
		bool hit = Voxel.Raycast(world, ray, 5f, false, false);
		target.SetModelLayer(layer);
		Assert.False(hit && Voxel.voxelRayHitInfo.transform == target.transform);
		Vector3i between = World.worldToBlockPos(ray.GetPoint(1.5f));
		world.SetBlock(0, between, Block.GetBlockValue("woodBlock"), true, false);
		Assert.True(Voxel.Raycast(world, ray, 5f, false, false));
		Assert.Equal(between, Voxel.voxelRayHitInfo.hit.blockPos);
		world.SetBlock(0, between, BlockValue.Air, true, false);
		TestGame.ClearCreatures();
	}

	[Fact]
	public void EntityClassIdsAreTheSameInEveryRun()
	{
		// Saves and packages carry these ids, so they may not change between runs.
		Assert.Equal(-393253549, EntityClass.FromString("zombieMale"));
	}
}
