using System;
using System.Collections.Generic;
using UMA;
using UnityEngine;
using Xunit;

// Entities spawned on the dedicated server beside a joining client's player, as the spawnentity
// command spawns them (EntityFactory, then the world), a few blocks off so that the player is a
// walk away. The UMA generator builds their characters in the next frame.
public class CharactersTests : IDisposable
{
	private EntityPlayer player;

	private readonly List<Entity> spawned = new List<Entity>();

	public void Dispose()
	{
		spawned.ForEach(_e => _e.world.RemoveEntity(_e.entityId, EnumRemoveEntityReason.Despawned));
	}

	private EntityAlive spawn(string _class)
	{
		World world = TestGame.Server().World;
		player = player ?? TestGame.SpawnPlayer();
		int x = Utils.Fastfloor(player.position.x) + 8, z = Utils.Fastfloor(player.position.z);
		EntityAlive entity = (EntityAlive)EntityFactory.CreateEntity(EntityClass.FromString(_class), new Vector3(x, world.GetHeight(x, z) + 1, z));
		world.SpawnEntityInWorld(entity);
		spawned.Add(entity);
		TestGame.Frames(1);
		return entity;
	}

	private static Animator animator(Entity _entity)
	{
		return _entity.emodel.GetModelTransform().GetComponentInChildren<Animator>();
	}

	// A dedicated server animates no model but a zombie's, whose animator comes after the entity's
	// set-up for the server; players and bears get the dummy controller there. A client's own
	// game animates its player with the class's controller.
	[Theory]
	[InlineData("zombieMale", typeof(EModelZombieUMA), typeof(AvatarZombie01Controller), true)]
	[InlineData("animalRabbit", typeof(EModelStandard), typeof(AvatarZombieDogController), false)]
	[InlineData("animalBear", typeof(EModelBearUMA), typeof(AvatarControllerDummy), false)]
	[InlineData("playerMale", typeof(EModelUMA), typeof(AvatarControllerDummy), false)]
	[InlineData("client", typeof(EModelUMA), typeof(AvatarCharacterController), true)]
	public void EachKindOfEntityIsBuiltWithItsModelAndAvatarController(string _class, Type _model, Type _controller, bool _animated)
	{
		Entity entity = _class == "client" ? TestGame.Client() : _class == "playerMale" ? TestGame.SpawnPlayer("Other") : spawn(_class);
		TestGame.Frames(1);

		Assert.IsType(_model, entity.emodel);
		Assert.IsType(_controller, entity.emodel.avatarController);
		Assert.Same(entity.transform.Find("Model"), entity.emodel.GetModelTransform().parent);
		Assert.Equal(_animated, animator(entity).enabled);
	}

	[Fact]
	public void AClassNamingAnUnknownAvatarControllerFailsToSpawn()
	{
		DynamicProperties properties = EntityClass.list[EntityClass.FromString("animalRabbit")].Properties;
		properties.Values["AvatarController"] = "AvatarNoSuchController";
		try
		{
			Exception e = Record.Exception(() => spawn("animalRabbit"));
			Assert.Contains("unknown avatar controller AvatarNoSuchController", e?.Message);
		}
		finally
		{
			properties.Values["AvatarController"] = "AvatarZombieDogController";
		}
	}

	[Fact]
	public void AZombieWalkingToAPlayerAndSwingingAtItSetsItsAnimator()
	{
		EntityAlive zombie = spawn("zombieMale");
		Animator anim = animator(zombie);
		TestGame.Frames(20);

		Assert.True(zombie.speedForward > 0f);
		Assert.Equal(zombie.speedForward, anim.GetFloat("Forward"));
		Assert.True(anim.GetBool("IsMoving"));
		// what its AI does once the player is in reach (no physics here finds it in reach)
		Assert.True(zombie.Attack(false));
		Assert.True(zombie.emodel.avatarController.IsAnimationAttackPlaying());
		Assert.InRange(anim.GetInteger(StringCipher.Get(91088)), 1, 2);
	}

	[Fact]
	public void AZombieIsBuiltFromItsArchetypesSlotsInItsColours()
	{
		UMAData uma = ((EModelZombieUMA)spawn("zombieMale").emodel).umaData;
		Archetype archetype = Archetypes.Instance.GetArchetype("ZombieMale");

		Assert.All(archetype.BaseSlots, _slot => Assert.Equal(_slot.Name, uma.GetSlot(_slot.Index).asset.slotName));
		Assert.Equal(archetype.SkinColor, uma.GetSlot(archetype.BaseSlots[0].Index).GetOverlayList()[0].colors[0]);
	}

	// The player's archetype can be customized: the colours and body are the profile's.
	[Fact]
	public void APlayersCharacterTakesItsArchetypesSlotsInItsProfilesColoursAndBody()
	{
		PlayerProfile profile = new PlayerProfile { Archetype = "MaggieFemale", IsMale = false, SkinColor = Color.green, EyeColor = Color.blue };
		profile.Dna.height = 0.9f;
		EntityPlayer maggie = TestGame.SpawnPlayer("Maggie", profile);
		TestGame.Frames(1);

		UMAData uma = ((EModelUMA)maggie.emodel).umaDynamicAvatar.umaData;
		SlotData head = uma.GetSlot(Archetypes.Instance.GetArchetype("MaggieFemale").BaseSlots[0].Index);
		Assert.Equal("female_head", head.asset.slotName);
		Assert.Equal(new[] { Color.green, Color.blue }, head.GetOverlayList().ConvertAll(_o => _o.colors[0]));
		Assert.Equal(0.9f, uma.GetDna<UMADnaHumanoid>().height);
	}

	[Theory]
	[InlineData(1f, true)]
	[InlineData(0f, false)]
	public void AZombieThatDiesFallsAsARagdollByItsClasssChanceElsePlaysItsDeath(float _chance, bool _ragdoll)
	{
		EntityClass zombieClass = EntityClass.list[EntityClass.FromString("zombieMale")];
		float chance = zombieClass.RagdollOnDeathChance;
		zombieClass.RagdollOnDeathChance = _chance;
		EntityAlive zombie;
		try
		{
			zombie = spawn("zombieMale");
		}
		finally
		{
			zombieClass.RagdollOnDeathChance = chance;
		}
		Rigidbody pelvis = zombie.emodel.GetModelTransform().FindInChilds("Bip001Pelvis").GetComponent<Rigidbody>();

		zombie.DamageEntity(new DamageSource(EnumDamageSourceType.Melee), 1000, false, 1f);

		Assert.True(zombie.IsDead());
		Assert.Equal(_ragdoll, !pelvis.isKinematic);
		Assert.Equal(_ragdoll, !animator(zombie).enabled);
		Assert.Equal(!_ragdoll, animator(zombie).GetBool("IsDead"));
	}
}
