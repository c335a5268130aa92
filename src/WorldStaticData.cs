/*
 * Loads game configuration from XML files under Data/Config into static registries in a fixed
 * order, and tears those registries down again. The coroutine Init yields between stages so a
 * caller can show localized progress text, and the synchronous Init simply drains it. Each named
 * file passes through LoadXml, which silently skips the four optional archetype files when they
 * are absent, and then reaches Init(name, file), which dispatches on the name to the matching
 * parser. Cleanup(name) mirrors that dispatch. The shared bXmlsLoaded flag makes an unforced load
 * a no-op until Cleanup() clears it. ReloadAllXmls pairs Cleanup and Init for each file, and
 * SendXmlsToClient ships raw file bytes to one client.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Master class for loading the game config from various XML files
/// </summary>
public class WorldStaticData
{
	/// <summary>
	/// Receives the localized stage text and a percentage; every call in Init passes 0 for the
	/// percentage.
	/// </summary>
	public delegate void ProgressDelegate(string _progressText, float _percentage);

	/// <summary>
	/// Twenty slots indexed by explosion number. A slot whose prefab is missing stays null, so
	/// readers must check before use.
	/// </summary>
	public static Transform[] prefabExplosions;

	/// <summary>
	/// Set true only when the coroutine reaches its last step, and cleared by Cleanup(). While it
	/// is true, an unforced Init returns at once.
	/// </summary>
	private static bool bXmlsLoaded;

	/// <summary>
	/// Runs the whole coroutine in this call with no progress callback. Every yield returns null,
	/// so MoveNext just advances to the next stage until the enumerator ends.
	/// </summary>
	public static void Init(bool _bForce, MeshDescriptionCollection _mdc, bool _bDediServer)
	{
		IEnumerator enumerator = WorldStaticData.Init(_bForce, _mdc, _bDediServer, null);

		while (enumerator.MoveNext())
		{
		}
	}

	public static IEnumerator Init(bool _bForce, MeshDescriptionCollection _mdc, bool _bDediServer, WorldStaticData.ProgressDelegate _progressDelegate)
	{
		// A forced call reloads even if data is already present; it does not clean up first, so
		// registries without an InitStatic step receive the new data on top of what they hold.
		if (!_bForce && WorldStaticData.bXmlsLoaded)
		{
			Log.Out("Skipping XML reloading");
			yield break;
		}

		MicroStopwatch microStopwatch = new MicroStopwatch();

		if (_progressDelegate != null)
		{
			_progressDelegate(Localization.Get("xuiLoading", string.Empty), 0f);
		}
		// Hands control back after each progress message so a caller driving this as a coroutine
		// can display it before the next heavy stage runs.
		yield return null;

		// load particles
		ParticleEffect.LoadParticleEffects();
		WorldStaticData.prefabExplosions = new Transform[20];
		for (int i = 0; i < WorldStaticData.prefabExplosions.Length; i++)
		{
			// The path is built from the index, so i = 0 to 19 gives Explosion_L0 through
			// Explosion_L19. The "as" cast yields null for a missing or non-GameObject resource,
			// and the slot is left empty.
			GameObject explosionPrefab = Resources.Load("Prefabs/Explosions/Explosion_L" + i) as GameObject;
			if (explosionPrefab != null)
			{
				WorldStaticData.prefabExplosions[i] = explosionPrefab.transform;
			}
		}

		if (_progressDelegate != null)
		{
			_progressDelegate(Localization.Get("xuiLoadingMesh", string.Empty), 0f);
		}
		yield return null;

		// Parsed before meshes and blocks. Its Init branch also calls AIDirectorData.InitStatic,
		// whose smell data CheckForMissingsSmells later reads.
		WorldStaticData.LoadXml("materials");
		if (_progressDelegate != null)
		{
			_progressDelegate(Localization.Get("xuiLoadingBlocks", string.Empty), 0f);
		}
		yield return null;

		// Replaces the global mesh table with one of the same length as the collection, so mesh
		// index i here matches index i in _mdc.
		MeshDescription.meshes = new MeshDescription[_mdc.meshes.Length];
		for (int i = 0; i < _mdc.meshes.Length; i++)
		{
			MeshDescription.meshes[i] = _mdc.meshes[i];
			// The atlas class is chosen by name from the mesh description. An unresolved name
			// makes Type.GetType return null and CreateInstance throw. The type needs a public
			// parameterless constructor and must derive from TextureAtlas, or the cast throws.
			Type type = Type.GetType(_mdc.meshes[i].TextureAtlasClass);
			TextureAtlas textureAtlas = (TextureAtlas)Activator.CreateInstance(type);
			// Receives true except on a dedicated server.
			textureAtlas.LoadTextureAtlas(i, _mdc, !_bDediServer);

			MeshDescription.meshes[i].Init(i, textureAtlas);
		}

		WorldStaticData.LoadXml("physics_bodies");

		if (_progressDelegate != null)
		{
			_progressDelegate(Localization.Get("xuiLoadingOther", string.Empty), 0f);
		}
		yield return null;

		// Blocks must come before items: the items branch reads Block.ItemsStartHere and calls
		// Block.LateInitAll. Buffs must come before weather, whose branch checks buff smells.
		WorldStaticData.LoadXml("blocks");
		WorldStaticData.LoadXml("buffs");
		WorldStaticData.LoadXml("animation_delays");

		
		if (_progressDelegate != null)
		{
			_progressDelegate(Localization.Get("xuiLoadingData", string.Empty), 0f);
		}
		yield return null;

		// Items precede recipes because the recipes branch walks ItemClass.list after parsing.
		WorldStaticData.LoadXml("items");
		WorldStaticData.LoadXml("entityclasses");
		WorldStaticData.LoadXml("qualityinfo");
		WorldStaticData.LoadXml("sound");
		WorldStaticData.LoadXml("recipes");
		WorldStaticData.LoadXml("loot");
		WorldStaticData.LoadXml("entitygroups");

		// Load entity spawning overrides
		XmlFile xmlFile = new XmlFile(Utils.GetGameDir("Data/Config"), "entityspawners");
		// Init(name, file) has no entityspawners branch, so this file is opened directly. The same
		// XmlFile object is reused for biome spawning below.
		EntitySpawnerClassesFromXml.LoadEntitySpawnerClasses(xmlFile.XmlDoc);

		WorldStaticData.LoadXml("vehicles");
		WorldStaticData.LoadXml("rules");
		WorldStaticData.LoadXml("weather");
		WorldStaticData.LoadXml("progression");
		WorldStaticData.LoadXml("archetypes");
		WorldStaticData.LoadXml("archetypes_doe");
		WorldStaticData.LoadXml("archetypes_af");
		WorldStaticData.LoadXml("archetypes_r2");
		WorldStaticData.LoadXml("archetypes_r3");
		WorldStaticData.LoadXml("quests");
		WorldStaticData.LoadXml("traders");
		WorldStaticData.LoadXml("npc");
		WorldStaticData.LoadXml("GameStage");
		WorldStaticData.LoadXml("GameStats");
		WorldStaticData.LoadXml("GameEvents");
		WorldStaticData.LoadXml("GameEffects");
		WorldStaticData.LoadXml("windows");

		bool bBSLoaded = BiomeSpawningFromXml.Load(xmlFile);

		// Reached only if every stage finishes. If any loader throws, the flag stays false and the
		// next unforced call loads everything again.
		WorldStaticData.bXmlsLoaded = true;

		Log.Out(string.Format("Loaded data in {0}", Utils.MsToS(microStopwatch.ElapsedMilliseconds)));
	}

	/// <summary>
	/// The four archetype bundle files are optional. For example, "archetypes_af" returns quietly
	/// unless &lt;game dir&gt;/Data/Config/archetypes_af.xml exists. Every other name is opened
	/// unconditionally.
	/// </summary>
	private static void LoadXml(string _name)
	{
		if (_name == "archetypes_doe" && !File.Exists(Utils.GetGameDir("Data/Config") + "/archetypes_doe.xml"))
		{
			return;
		}
		if (_name == "archetypes_af" && !File.Exists(Utils.GetGameDir("Data/Config") + "/archetypes_af.xml"))
		{
			return;
		}
		if (_name == "archetypes_r2" && !File.Exists(Utils.GetGameDir("Data/Config") + "/archetypes_r2.xml"))
		{
			return;
		}
		if (_name == "archetypes_r3" && !File.Exists(Utils.GetGameDir("Data/Config") + "/archetypes_r3.xml"))
		{
			return;
		}
		WorldStaticData.Init(_name, new XmlFile(Utils.GetGameDir("Data/Config"), _name));
	}

	/// <summary>
	/// Resets existing layouts before parsing, the same step Cleanup("physics_bodies") performs.
	/// </summary>
	public static void LoadPhysicsBodies()
	{
		PhysicsBodyLayout.Reset();
		PhysicsBodiesFromXml.Load(new XmlFile(Utils.GetGameDir("Data/Config"), "physics_bodies"));
	}

	/// <summary>
	/// Writes to the same Data/Config/physics_bodies.xml path that LoadXml reads.
	/// </summary>
	public static void SavePhysicsBodies()
	{
		PhysicsBodiesFromXml.Save(Utils.GetGameDir("Data/Config") + "/physics_bodies.xml");
	}

	/// <summary>
	/// Matches names with case-sensitive Equals, except the windows branch. An unmatched name only
	/// logs a warning and loads nothing. Several branches call an InitStatic method before parsing,
	/// so a repeated call starts from that state.
	/// </summary>
	public static void Init(string _name, XmlFile _xmlFile)
	{
		if (_name.Equals("physics_bodies"))
		{
			PhysicsBodiesFromXml.Load(_xmlFile);
		}
		else if (_name.Equals("materials"))
		{
			AIDirectorData.InitStatic();
            MaterialsFromXml.CreateMaterials(_xmlFile);
		}
		else if (_name.Equals("blocks"))
        {
			Block.InitStatic();
			BlocksFromXml.CreateBlocks(_xmlFile);
		}
		else if (_name.Equals("buffs"))
		{
			BuffsFromXml.CreateBuffs(_xmlFile);
		}
		else if (_name.Equals("animation_delays"))
		{
			AnimationDelayData.InitStatic();
			AnimationGunjointOffsetData.InitStatic();
			MiscFromXml.Create(_xmlFile);
		}
		else if (_name.Equals("items"))
		{
			ItemClass.InitStatic();
			ItemClassesFromXml.CreateItemsFromBlocks();
			ItemClassesFromXml.CreateItems(_xmlFile);
			// Relies on blocks already being loaded, since the offset is taken from Block after
			// item classes are created from blocks.
			XMLData.Item.ItemData.Parser.idOffset = Block.ItemsStartHere;
			Block.LateInitAll();
			ItemClass.LateInitAll();
        }
		else if (_name.Equals("entityclasses"))
		{
			EntityClassesFromXml.LoadEntityClasses(_xmlFile);
		}
		else if (_name.Equals("qualityinfo"))
		{
			QualityInfoFromXml.CreateQualityInfo(_xmlFile);
		}
		else if (_name.Equals("sound"))
		{
			SoundsFromXml.CreateSounds(_xmlFile);
		}
		else if (_name.Equals("recipes"))
		{
			RecipesFromXml.LoadRecipies(_xmlFile);
			// ItemClass.list can hold null slots, which are skipped. Each loaded item then runs
			// its weight and value auto-calculation after recipes are in place.
			foreach (ItemClass itemClass in ItemClass.list)
			{
				if (itemClass != null)
				{
					int weightGroup = itemClass.AutoCalcWeight();
					float ecoValue = itemClass.AutoCalcEcoVal();
				}
			}
		}
		else if (_name.Equals("loot"))
		{
			LootContainer.InitStatic();
			LootFromXml.LoadLootContainers(_xmlFile);
		}
		else if (_name.Equals("entitygroups"))
		{
			EntityGroupsFromXml.LoadEntityGroups(_xmlFile.XmlDoc);
		}
		else if (_name.Equals("vehicles"))
		{
			VehiclesFromXml.CreateVehicles(_xmlFile);
		}
		else if (_name.Equals("rules"))
		{
			RWG2.Rules.RulesFromXml.Load(_xmlFile);
		}
		else if (_name.Equals("weather"))
		{
			WeatherSurvivalParametersFromXml.Load(_xmlFile);
			// Runs after the weather file is parsed and needs buffs to be loaded already. A
			// missing smell throws and aborts the load.
			WorldStaticData.CheckForMissingsSmells();
		}
		else if (_name.Equals("progression"))
		{
			ProgressionFromXml.Load(_xmlFile);
		}
		else if (_name.Equals("archetypes"))
		{
			ArchetypesFromXml.Load(_xmlFile, Archetype.ArchetypeBundle.None);
		}
		else if (_name.Equals("archetypes_doe"))
		{
			ArchetypesFromXml.Load(_xmlFile, Archetype.ArchetypeBundle.Preorder);
		}
		else if (_name.Equals("archetypes_af"))
		{
			ArchetypesFromXml.Load(_xmlFile, Archetype.ArchetypeBundle.DLC1);
		}
		else if (_name.Equals("archetypes_r2"))
		{
			ArchetypesFromXml.Load(_xmlFile, Archetype.ArchetypeBundle.DLC2);
		}
		else if (_name.Equals("archetypes_r3"))
		{
			ArchetypesFromXml.Load(_xmlFile, Archetype.ArchetypeBundle.DLC3);
		}
		else if (_name.Equals("quests"))
		{
			QuestsFromXml.CreateQuests(_xmlFile);
		}
		else if (_name.Equals("traders"))
		{
			TraderInfo.InitStatic();
			TradersFromXml.LoadTraderInfo(_xmlFile);
		}
		else if (_name.Equals("npc"))
		{
			NPCInfo.InitStatic();
			NPCsFromXml.LoadNPCInfo(_xmlFile);
		}
		else if (_name.ToLower().Contains("windows"))
		{
			XUiFromXml.Load(_xmlFile);
		}
		else if (_name.Equals("GameStage"))
		{
			GameStagesFromXml.Load(_xmlFile);
		}
		else
		{
			Log.Warning("Could not init Xml -> {0}", new object[]
			{
				_name
			});
		}
	}

	/// <summary>
	/// For each buff with a SmellName, the smell is looked up and written into that buff's Smell
	/// field through the out argument. Buffs with a null SmellName are skipped, and an unknown
	/// smell throws with the buff and smell names.
	/// </summary>
	private static void CheckForMissingsSmells()
	{
		foreach (MultiBuffClass multiBuffClass in MultiBuffClass.s_classes.Values)
		{
			if (multiBuffClass.SmellName != null)
			{
				if (!AIDirectorData.FindSmell(multiBuffClass.SmellName, out multiBuffClass.Smell))
				{
					throw new Exception(string.Concat(new string[]
					{
						"Weather potency defined on buff ",
						multiBuffClass.Name,
						" to apply smell ",
						multiBuffClass.SmellName,
						", but smell is not defined in weather_survival.xml.  Please add entry in <Smells> for smell."
					}));
				}
			}
		}
	}

	/// <summary>
	/// Mirrors the Init dispatch by name. Several names have empty branches and release nothing.
	/// The exact name "windows" shuts down XUi, while other names containing "windows" do nothing.
	/// Unknown names log a warning.
	/// </summary>
	public static void Cleanup(string _name)
	{
		if (_name.Equals("materials"))
		{
			MaterialBlock.Cleanup();
		}
		else if (_name.Equals("physics_bodies"))
		{
			PhysicsBodyLayout.Reset();
		}
		else if (_name.Equals("blocks"))
		{
            // AIDirectorData is released under "blocks", even though Init sets it up under
            // "materials".
            AIDirectorData.Cleanup();
			Block.Cleanup();
		}
		else if (_name.Equals("buffs"))
		{
			MultiBuffClass.CleanupClasses();
		}
		else if (_name.Equals("items"))
		{
			ItemClass.Cleanup();
		}
		else if (_name.Equals("animation_delays"))
		{
			AnimationDelayData.Cleanup();
		}
		else if (_name.Equals("entityclasses"))
		{
			EntityClass.Cleanup();
		}
		else if (_name.Equals("qualityinfo"))
		{
			QualityInfo.Cleanup();
		}
		else if (_name.Equals("recipes"))
		{
			CraftingManager.ClearAllRecipes();
		}
		else if (_name.Equals("loot"))
		{
			LootContainer.Cleanup();
		}
		else if (_name.Equals("entitygroups"))
		{
			EntityGroups.Cleanup();
		}
		else if (_name.Equals("vehicles"))
        {
            Vehicle.Cleanup();
        }
		else if (_name.Equals("rules"))
		{
			RWG2.Rules.RulesFromXml.Cleanup();
		}
		else if (_name.Equals("weather"))
		{
		}
		else if (_name.Equals("sound"))
		{
			Audio.Manager.Reset();
		}
		else if (_name.Equals("progression"))
		{
			Progression.Cleanup();
		}
		else if (_name.Equals("archetypes"))
		{
			Archetypes.Cleanup();
		}
		else if (_name.Equals("archetypes_doe"))
		{
		}
		else if (_name.Equals("archetypes_af"))
		{
		}
		else if (_name.Equals("archetypes_r2"))
		{
		}
		else if (_name.Equals("archetypes_r3"))
		{
		}
		else if (_name.Equals("quests"))
		{
		}
		else if (_name.Equals("traders"))
		{
		}
		else if (_name.Equals("npc"))
		{
		}
		else if (_name.Equals("GameStage"))
		{
			GameStageDefinition.Clear();
		}
		else if (_name.Equals("windows"))
		{
			XUi.Shutdown();
		}
		else if (_name.ToLower().Contains("windows"))
		{
		}
		else
		{
			Log.Warning("Could not cleanup Xml -> {0}", new object[]
			{
				_name
			});
		}
	}

	/// <summary>
	/// Releases the per-file registries, then entity factory statics and each mesh's texture atlas,
	/// before clearing mesh descriptions.
	/// </summary>
	public static void Cleanup()
	{
		WorldStaticData.Cleanup("physics_bodies");
		WorldStaticData.Cleanup("blocks");
		WorldStaticData.Cleanup("items");
		WorldStaticData.Cleanup("entityclasses");
		WorldStaticData.Cleanup("recipes");
		WorldStaticData.Cleanup("animation_delays");
		WorldStaticData.Cleanup("vehicles");
		WorldStaticData.Cleanup("rules");
		WorldStaticData.Cleanup("weather");
		WorldStaticData.Cleanup("sound");
		WorldStaticData.Cleanup("loot");
		WorldStaticData.Cleanup("entitygroups");
		WorldStaticData.Cleanup("progression");
		WorldStaticData.Cleanup("archetypes");
		WorldStaticData.Cleanup("archetypes_doe");
		WorldStaticData.Cleanup("archetypes_af");
		WorldStaticData.Cleanup("archetypes_r2");
		WorldStaticData.Cleanup("archetypes_r3");
		WorldStaticData.Cleanup("quests");
		WorldStaticData.Cleanup("traders");
		WorldStaticData.Cleanup("npc");
		WorldStaticData.Cleanup("windows");
		EntityFactory.CleanupStatic();
		// Reads the table built by the coroutine Init, so it expects a load to have run first.
		foreach (MeshDescription meshDescription in MeshDescription.meshes)
		{
			meshDescription.textureAtlas.Cleanup();
		}
		MeshDescription.Cleanup();
		// Cleared last, so the next unforced Init performs a full load.
		WorldStaticData.bXmlsLoaded = false;
	}

	/// <summary>
	/// Cleans up and reparses each file in turn, in the same order as the coroutine load. Meshes,
	/// texture atlases, particles and explosion prefabs are not reloaded, and bXmlsLoaded is left
	/// unchanged.
	/// </summary>
	public static void ReloadAllXmls()
	{
		WorldStaticData.Cleanup("materials");
		WorldStaticData.Init("materials", new XmlFile("materials"));

		WorldStaticData.Cleanup("physics_bodies");
		WorldStaticData.Init("physics_bodies", new XmlFile("physics_bodies"));

		WorldStaticData.Cleanup("blocks");
		WorldStaticData.Init("blocks", new XmlFile("blocks"));

		WorldStaticData.Cleanup("buffs");
		WorldStaticData.Init("buffs", new XmlFile("buffs"));

		WorldStaticData.Cleanup("animation_delays");
		WorldStaticData.Init("animation_delays", new XmlFile("animation_delays"));

		WorldStaticData.Cleanup("items");
		WorldStaticData.Init("items", new XmlFile("items"));

		WorldStaticData.Cleanup("entityclasses");
		WorldStaticData.Init("entityclasses", new XmlFile("entityclasses"));

		WorldStaticData.Cleanup("qualityinfo");
		WorldStaticData.Init("qualityinfo", new XmlFile("qualityinfo"));

		WorldStaticData.Cleanup("sound");
		WorldStaticData.Init("sound", new XmlFile("sound"));

		WorldStaticData.Cleanup("recipes");
		WorldStaticData.Init("recipes", new XmlFile("recipes"));

		WorldStaticData.Cleanup("loot");
		WorldStaticData.Init("loot", new XmlFile("loot"));

		WorldStaticData.Cleanup("entitygroups");
		WorldStaticData.Init("entitygroups", new XmlFile("entitygroups"));

		WorldStaticData.Cleanup("vehicles");
		WorldStaticData.Init("vehicles", new XmlFile("vehicles"));

		WorldStaticData.Cleanup("rules");
		WorldStaticData.Init("rules", new XmlFile("rules"));

		WorldStaticData.Cleanup("weather");
		WorldStaticData.Init("weather", new XmlFile("weather"));

		WorldStaticData.Cleanup("progression");
		WorldStaticData.Init("progression", new XmlFile("progression"));

		WorldStaticData.Cleanup("archetypes");
		WorldStaticData.Init("archetypes", new XmlFile("archetypes"));
		// Init is called directly here rather than through LoadXml, so the optional-file existence
		// checks are repeated.
		if (File.Exists(Utils.GetGameDir("Data/Config") + "/archetypes_doe.xml"))
		{
			WorldStaticData.Cleanup("archetypes_doe");
			WorldStaticData.Init("archetypes_doe", new XmlFile("archetypes_doe"));
		}
		if (File.Exists(Utils.GetGameDir("Data/Config") + "/archetypes_af.xml"))
		{
			WorldStaticData.Cleanup("archetypes_af");
			WorldStaticData.Init("archetypes_af", new XmlFile("archetypes_af"));
		}
		if (File.Exists(Utils.GetGameDir("Data/Config") + "/archetypes_r2.xml"))
		{
			WorldStaticData.Cleanup("archetypes_r2");
			WorldStaticData.Init("archetypes_r2", new XmlFile("archetypes_r2"));
		}
		if (File.Exists(Utils.GetGameDir("Data/Config") + "/archetypes_r3.xml"))
		{
			WorldStaticData.Cleanup("archetypes_r3");
			WorldStaticData.Init("archetypes_r3", new XmlFile("archetypes_r3"));
		}

		WorldStaticData.Cleanup("quests");
		WorldStaticData.Init("quests", new XmlFile("quests"));

		WorldStaticData.Cleanup("traders");
		WorldStaticData.Init("traders", new XmlFile("traders"));

		WorldStaticData.Cleanup("npc");
		WorldStaticData.Init("npc", new XmlFile("npc"));

		// The window system is shut down once, and the three game files are parsed before the
		// windows file.
		WorldStaticData.Cleanup("windows");
		WorldStaticData.Init("GameStats", new XmlFile("GameStats"));
		WorldStaticData.Init("GameEvents", new XmlFile("GameEvents"));
		WorldStaticData.Init("GameEffects", new XmlFile("GameEffects"));
		WorldStaticData.Init("windows", new XmlFile("windows"));
	}

	/// <summary>
	/// Sends one package per config file, each pairing the name with that file's raw bytes from
	/// XmlFile.ToBytes, in the order written. Of the archetype files, only the base one is sent.
	/// </summary>
	public static void SendXmlsToClient(ClientInfo _cInfo)
	{
		_cInfo.SendPackage(new NetPackageConfigFile("materials", XmlFile.ToBytes("materials")));
		_cInfo.SendPackage(new NetPackageConfigFile("physics_bodies", XmlFile.ToBytes("physics_bodies")));

		_cInfo.SendPackage(new NetPackageConfigFile("blocks", XmlFile.ToBytes("blocks")));
		_cInfo.SendPackage(new NetPackageConfigFile("buffs", XmlFile.ToBytes("buffs")));
		_cInfo.SendPackage(new NetPackageConfigFile("animation_delays", XmlFile.ToBytes("animation_delays")));

		_cInfo.SendPackage(new NetPackageConfigFile("items", XmlFile.ToBytes("items")));
		_cInfo.SendPackage(new NetPackageConfigFile("entityclasses", XmlFile.ToBytes("entityclasses")));
		_cInfo.SendPackage(new NetPackageConfigFile("qualityinfo", XmlFile.ToBytes("qualityinfo")));
        _cInfo.SendPackage(new NetPackageConfigFile("sound", XmlFile.ToBytes("sound")));

		_cInfo.SendPackage(new NetPackageConfigFile("recipes", XmlFile.ToBytes("recipes")));
		_cInfo.SendPackage(new NetPackageConfigFile("loot", XmlFile.ToBytes("loot")));
		_cInfo.SendPackage(new NetPackageConfigFile("entitygroups", XmlFile.ToBytes("entitygroups")));
		_cInfo.SendPackage(new NetPackageConfigFile("vehicles", XmlFile.ToBytes("vehicles")));
		_cInfo.SendPackage(new NetPackageConfigFile("weather", XmlFile.ToBytes("weather")));
		_cInfo.SendPackage(new NetPackageConfigFile("progression", XmlFile.ToBytes("progression")));
		_cInfo.SendPackage(new NetPackageConfigFile("archetypes", XmlFile.ToBytes("archetypes")));
		_cInfo.SendPackage(new NetPackageConfigFile("quests", XmlFile.ToBytes("quests")));
        _cInfo.SendPackage(new NetPackageConfigFile("traders", XmlFile.ToBytes("traders")));
		_cInfo.SendPackage(new NetPackageConfigFile("npc", XmlFile.ToBytes("npc")));

		_cInfo.SendPackage(new NetPackageConfigFile("GameStats", XmlFile.ToBytes("GameStats")));
		_cInfo.SendPackage(new NetPackageConfigFile("GameEvents", XmlFile.ToBytes("GameEvents")));
		_cInfo.SendPackage(new NetPackageConfigFile("GameEffects", XmlFile.ToBytes("GameEffects")));
		_cInfo.SendPackage(new NetPackageConfigFile("windows", XmlFile.ToBytes("windows")));
		_cInfo.SendPackage(new NetPackageConfigFile("rules", XmlFile.ToBytes("rules")));
	}
}
