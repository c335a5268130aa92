/*
 * Each test loads a small XML document for one data set, either through DataTest.Load or straight
 * into its loaders. It then reads the parsed entries back from the static lists those loaders
 * fill. Dispose then cleans the set and reloads the game's data. The cases cover inheritance
 * between entity classes, a base class that does not exist, group chances, spawners with biome
 * spawns, game stages, archetypes, NPCs and vehicle parts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EntityDataTests : DataTest
{
	[Fact]
	public void EntityClassesInheritWhatTheyExtend()
	{
		// zFast names zBase as its base, so it takes Class and IsEnemyEntity from it and replaces
		// MaxHealth 150 with 90.
		Load("entityclasses", "<entity_classes><entity_class name='zBase'><property name='Class' value='EntityZombie'/><property name='IsEnemyEntity' value='true'/><property name='MaxHealth' value='150'/></entity_class><entity_class name='zFast' extends='zBase'><property name='MaxHealth' value='90'/></entity_class></entity_classes>");

		EntityClass fast = EntityClass.list[EntityClass.FromString("zFast")];
		Assert.Equal(typeof(EntityZombie), fast.classname);
		Assert.True(fast.bIsEnemyEntity);
		Assert.Equal("90", fast.Properties.Values["MaxHealth"]);
	}

	[Fact]
	public void EntityClassExtendingAnUnknownOneIsReported()
	{
		Load("entityclasses", "<entity_classes><entity_class name='zFast' extends='zNone'/></entity_classes>");

		// An unknown base class is reported in the log, which names the missing class.
		Assert.Contains(log, (string _line) => _line.Contains("Cannot load XML for entity classes") && _line.Contains("extends unknown class zNone"));
	}

	[Fact]
	public void EntityGroupChancesAddUpToOne()
	{
		Load("entitygroups", "<entitygroups default='Pack'><entitygroup name='Pack'><entity name='zombieMale' prob='3'/><entity name='animalBear' prob='1' count='0,2'/></entitygroup></entitygroups>");

		List<SEntityClassAndProb> pack = EntityGroups.list["Pack"];
		Assert.Equal(EntityClass.FromString("zombieMale"), pack[0].entityClassId);
		// Chances are divided by their sum: 3 / (3 + 1) = 0.75. The count "0,2" gives a maximum of
		// 2.
		Assert.Equal(0.75f, pack[0].prob);
		Assert.Equal(2, pack[1].reqMax);
		Assert.Equal("Pack", EntityGroups.DefaultGroupName);
	}

	[Fact]
	public void SpawnersAndBiomeSpawnsComeFromOneFile()
	{
		XmlFile xml = Xml("<entityspawners><entityspawner name='Night' default='true'><day day='0'><property name='EntityGroupName' value='ZombiesAll'/></day><day day='7'><property name='EntityGroupName' value='ZombiesNight'/><property name='TotalPerWave' value='2,4'/></day></entityspawner><biome name='snow'><spawn entitygroup='AnimalsAll' maxcount='2' respawndelay='0.5' time='Night'/></biome></entityspawners>");
		// Both loaders read the same document: one reads the entityspawner elements and the other
		// reads the biome elements.
		EntitySpawnerClassesFromXml.LoadEntitySpawnerClasses(xml.XmlDoc);
		BiomeSpawningFromXml.Load(xml);

		EntitySpawnerClassForDay night = EntitySpawnerClass.list["Night"];
		// default='true' makes Night the default spawner.
		Assert.Same(night, EntitySpawnerClass.DefaultClassName);
		// A day takes the entry with the highest day not above it. Day 6 uses day 0, and day 9
		// uses day 7, whose "2,4" gives a maximum of 4.
		Assert.Equal("ZombiesAll", night.Day(6).entityGroupName);
		Assert.Equal(4, night.Day(9).totalPerWaveMax);
		BiomeSpawnEntityGroupData snow = Assert.Single(BiomeSpawningClass.list["snow"].list);
		Assert.Equal("AnimalsAll", snow.entityGroupRefName);
		// A respawn delay of 0.5 becomes 12000 world time, so each unit of delay is 24000.
		Assert.Equal(12000, snow.respawnDelayInWorldTime);
		Assert.Equal(EDaytime.Night, snow.daytime);
	}

	[Fact]
	public void GameStagesPickTheHighestStageReached()
	{
		Load("GameStage", "<gamestages><spawner name='Horde'><gamestage stage='1'><spawn entitygroup='ZombiesAll' count='4'/></gamestage><gamestage stage='10'><spawn entitygroup='ZombiesNight' count='8' interval='3'/></gamestage></spawner></gamestages>");

		// Stage 12 uses the definition for stage 10, the highest defined stage not above 12.
		GameStageDefinition.Spawn spawn = GameStageDefinition.GetGameStage("Horde").GetStage(12).GetSpawn(0);
		Assert.Equal("ZombiesNight", spawn.groupName);
		Assert.Equal(8, spawn.spawnCount);
		Assert.Equal(3, spawn.interval);
	}

	[Fact]
	public void ArchetypesAreOfferedUnlessDisabled()
	{
		// A skin of "255,0,0" gives Color.red. An archetype with enabled='false' is not returned
		// at all.
		Load("archetypes", "<archetypes><archetype name='Joe' male='true' type='Player' skin='255,0,0'><base><slot equip='Head' layer='Base' name='male_head'/></base></archetype><archetype name='Off' male='false' enabled='false'/></archetypes>");

		Archetype joe = Archetypes.Instance.GetArchetype("Joe");
		Assert.True(joe.IsMale);
		Assert.Equal(Color.red, joe.SkinColor);
		Assert.Equal("male_head", Assert.Single(joe.BaseSlots).Name);
		Assert.Null(Archetypes.Instance.GetArchetype("Off"));
	}

	[Fact]
	public void NpcsKeepTheirFactionAndTrader()
	{
		Load("npc", "<npcs><npc name='traderBob' faction='traders' traderid='2'/></npcs>");

		NPCInfo bob = NPCInfo.npcInfoList["traderBob"];
		Assert.Equal("traders", bob.Faction);
		Assert.Equal(2, bob.TraderID);
	}

	[Fact]
	public void VehiclesAreBuiltFromTheirParts()
	{
		Load("vehicles", "<vehicles><vehicle name='bike'><part tag='bars' class='Steering'><property name='slot_type' value='handlebars'/></part><part tag='horn' class='Horn'><property name='parent_part_tag' value='bars'/></part></vehicle></vehicles>");

		// Parts come back in XML order. Their class attribute picks the part type: Steering gives
		// VPSteering and Horn gives VPHorn.
		List<VehiclePart> parts = new Vehicle("bike", null).GetParts();
		Assert.IsType<VPSteering>(parts[0]);
		Assert.Equal("handlebars", parts[0].GetSlotType());
		Assert.IsType<VPHorn>(parts[1]);
		Assert.Equal("bars", parts[1].GetParentPartTag());
	}
}
