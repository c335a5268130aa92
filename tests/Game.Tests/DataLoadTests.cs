using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the loader tests: a test loads its own XML over the game's data as a client loads a
/// config file that the server sends (GameManager.ConfigFileReceived), and the game's data is
/// loaded again after it.
/// </summary>
public abstract class DataTest : IDisposable
{
	private static readonly MeshDescriptionCollection meshes = new GameObject("MeshDescriptionCollection").AddComponent<MeshDescriptionCollection>();

	protected readonly List<string> log = new List<string>();

	private string loaded;

	protected DataTest()
	{
		TestGame.Data();
		Application.logMessageReceived += onLog;
	}

	private void onLog(string _condition, string _stackTrace, LogType _type)
	{
		log.Add(_condition);
	}

	protected void Load(string _name, string _xml)
	{
		loaded = _name;
		WorldStaticData.Cleanup(_name);
		WorldStaticData.Init(_name, Xml(_xml));
	}

	protected static XmlFile Xml(string _xml)
	{
		return new XmlFile(Encoding.UTF8.GetBytes(_xml));
	}

	// The start's load again, after what it adds to rather than replaces is cleaned.
	protected static void ReloadGameData()
	{
		WorldStaticData.Cleanup("buffs");
		WorldStaticData.Cleanup("physics_bodies");
		WorldStaticData.Cleanup("archetypes");
		WorldStaticData.Init(true, meshes, true);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= onLog;
		if (loaded != null)
		{
			WorldStaticData.Cleanup(loaded);
		}
		ReloadGameData();
	}
}

public class DataLoadTests : DataTest
{
	[Fact]
	public void StartLoadsEveryConfigFileWithItsEntriesLinked()
	{
		ReloadGameData();

		Assert.Contains(log, (string _line) => _line.Contains("Loaded data in"));
		Assert.DoesNotContain(log, (string _line) => _line.Contains(" ERR "));
		Assert.Same(MaterialBlock.materials["wood"], Block.GetBlockByName("cntCrate").blockMaterial);
		Recipe boiled = CraftingManager.GetRecipe("drinkJarBoiledWater");
		Assert.Equal(ItemClass.GetItem("drinkJarRiverWater").type, boiled.ingredients[0].itemValue.type);
		Assert.Equal(ItemClass.GetItem("cookingPot").type, boiled.craftingToolType);
		Assert.Contains(LootContainer.lootList[2].itemsToSpawn, (LootContainer.LootEntry _e) => _e.item.type == ItemClass.GetItem("canBeans").type);
		Assert.Equal(EntityClass.FromString("zombieMale"), EntityGroups.list["ZombiesAll"][0].entityClassId);
		Assert.Equal("ZombiesAll", EntitySpawnerClass.list["ZombiesWasteland"].Day(0).entityGroupName);
	}

	[Fact]
	public void MissingFileStopsTheLoadNamingIt()
	{
		string config = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "game/Data/Config")).FullName;
		foreach (string file in Directory.GetFiles(Utils.GetGameDir("Data/Config")))
		{
			if (Path.GetFileName(file) != "loot.xml")
			{
				File.Copy(file, Path.Combine(config, Path.GetFileName(file)), true);
			}
		}
		string gameDir = Environment.GetEnvironmentVariable("GAME_DIR");
		Environment.SetEnvironmentVariable("GAME_DIR", Path.Combine(Application.persistentDataPath, "game"));
		try
		{
			Assert.EndsWith("loot.xml", Assert.Throws<FileNotFoundException>(() => ReloadGameData()).FileName);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DIR", gameDir);
		}
	}

	[Theory]
	[InlineData("items", "Cannot load XML for items")]
	[InlineData("sound", "Failed loading sounds file XML")]
	[InlineData("rules", "Cannot load XML for rules")]
	public void MalformedFileIsReportedByItsLoader(string _name, string _report)
	{
		Load(_name, "<" + _name + "><broken");

		Assert.Contains(log, (string _line) => _line.Contains("Error in Init"));
		Assert.Contains(log, (string _line) => _line.Contains(_report));
	}
}
