/*
 * Reads the world generation rules into a new RWGRules. The root's "ruleset" attribute names the
 * ruleset in use. Children: <ruleset> (cell size, offset, cache size, generation distance, terrain
 * and biome generator names, its <cell_rule name prob|grid> filters), <cell_rule>, <hub_rule>,
 * <wilderness_rule> (each listing the rules it picks from by probability), <prefab_rule> (with
 * <prefab name prob min max>, or <prefab rule> to pick from another prefab rule),
 * <biome_spawn_rule>, <hub_layout> (<street> and <lot>), and <terrain_generator> /
 * <biome_generator> built from named noise <module>s, the "output" one giving the value.
 * Pairs of numbers are written "a,b", lists of pairs "a,b;c,d".
 */
using System;
using System.Collections.Generic;
using System.Xml;
using LibNoise;
using LibNoise.Modifiers;
using RWG2.TerrainGenerators;
using UnityEngine;

namespace RWG2.Rules
{
	public static partial class RulesFromXml
	{
		/// <summary>
		/// Any exception from the parsing is caught and logged as two errors, the file name with
		/// the message and then the stack trace, instead of propagating. Such exceptions include a
		/// missing required attribute, an unknown enum name or a module reference that is not yet
		/// defined.
		/// </summary>
		public static void Load(XmlFile _xmlFile)
		{
			try
			{
				RulesFromXml.load(_xmlFile);
			}
			catch (Exception ex)
			{
				Log.Error("Cannot load XML for rules: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
				Log.Error(ex.StackTrace);
			}
		}

		private static void load(XmlFile _xmlFile)
		{
			RWGRules rules = new RWGRules();
			XmlElement root = _xmlFile.XmlDoc.DocumentElement;
			// Without this attribute, RulesetName keeps whatever a new RWGRules starts with.
			if (root.HasAttribute("ruleset"))
			{
				rules.RulesetName = root.GetAttribute("ruleset");
			}
			foreach (XmlNode node in root.ChildNodes)
			{
				// Comments and text nodes are not elements and are skipped. Elements with names
				// the switch does not list fall through it and are ignored.
				XmlElement e = node as XmlElement;
				if (e == null)
				{
					continue;
				}
				// Each dictionary is keyed by this name, so a later element of the same kind and
				// name replaces the earlier one.
				string name = e.GetAttribute("name");
				switch (e.Name)
				{
					case "ruleset":
						rules.Rulesets[name] = readRuleset(e);
						break;
					case "cell_rule":
						rules.CellRules[name] = readCellRule(e);
						break;
					case "hub_rule":
						rules.HubRules[name] = readHubRule(e);
						break;
					case "wilderness_rule":
						// When absent, spawn becomes (0,0), path_material becomes air and
						// path_radius becomes 2.
						rules.WildernessRules[name] = new WildernessRule { Name = name, SpawnMinMax = vector(e, "spawn"), PathMaterial = block(e, "path_material"), PathRadius = integer(e, "path_radius", 2), PrefabSpawnRules = filters(e, "prefab_rule") };
						break;
					case "prefab_rule":
						rules.PrefabSpawnRules[name] = readPrefabRule(e);
						break;
					case "biome_spawn_rule":
						// Biome spawn rules go into a list rather than a dictionary, so same-named
						// rules all stay, in file order. A range attribute that is left out
						// becomes null.
						rules.BiomeSpawnRules.Add(new BiomeSpawnRule { Name = name, BiomeGenRanges = ranges(e, "biome_gen"), DistanceFromCenterRanges = ranges(e, "distance"), TerrainGenRanges = ranges(e, "terrain_gen"), probability = number(e, "prob", 1f) });
						break;
					case "hub_layout":
						rules.HubLayouts[name] = readHubLayout(e);
						break;
					case "terrain_generator":
						rules.TerrainGenerators[name] = readGenerator(e);
						break;
					case "biome_generator":
						rules.BiomeGenerators[name] = readGenerator(e);
						break;
				}
			}
		}

		private static Ruleset readRuleset(XmlElement _e)
		{
			Ruleset r = new Ruleset();
			r.Name = _e.GetAttribute("name");
			// Missing attributes fall back to a cell size of 1200, an offset of 0.5, a cache of 64
			// and a generation distance of 0.
			r.CellSize = integer(_e, "cell_size", 1200);
			r.CellOffset = number(_e, "cell_offset", 0.5f);
			r.CellCacheSize = integer(_e, "cell_cache_size", 64);
			r.GenerationDistanceFromCenter = integer(_e, "generation_distance", 0);
			r.TerrainGenerator = _e.GetAttribute("terrain_generator");
			r.BiomeGenerator = _e.GetAttribute("biome_generator");
			r.CellRules = filters(_e, "cell_rule");
			return r;
		}

		private static CellRule readCellRule(XmlElement _e)
		{
			CellRule r = new CellRule();
			r.Name = _e.GetAttribute("name");
			// caves is a min,max pair and reads as (0,0) when absent.
			r.CavesMinMax = vector(_e, "caves");
			r.PathMaterial = block(_e, "path_material");
			r.PathRadius = integer(_e, "path_radius", 2);
			// Hub and wilderness choices keep only a name and a probability (default 1), whereas
			// filters also carry a grid position.
			r.HubRules = probabilities(_e, "hub_rule");
			r.WildernessRules = probabilities(_e, "wilderness_rule");
			return r;
		}

		private static HubRule readHubRule(XmlElement _e)
		{
			HubRule r = new HubRule();
			r.Name = _e.GetAttribute("name");
			// type must match a BiomeCellType name exactly, because this Enum.Parse is
			// case-sensitive, unlike those for township and zoning. Otherwise the whole load
			// fails.
			r.HubType = (HubCell.BiomeCellType)Enum.Parse(typeof(HubCell.BiomeCellType), _e.GetAttribute("type"));
			r.WidthMinMax = vector(_e, "width");
			r.HeightMinMax = vector(_e, "height");
			r.PathMaterial = block(_e, "path_material");
			// Hubs default to a path radius of 3, while cells and wilderness rules default to 2.
			r.PathRadius = integer(_e, "path_radius", 3);
			r.HubLayoutName = _e.GetAttribute("layout");
			r.PrefabSpawnRules = filters(_e, "prefab_rule");
			return r;
		}

		private static PrefabSpawnRule readPrefabRule(XmlElement _e)
		{
			PrefabSpawnRule r = new PrefabSpawnRule();
			r.Name = _e.GetAttribute("name");
			r.prefabs = new List<PrefabInfo>();
			foreach (XmlElement p in _e.SelectNodes("prefab"))
			{
				PrefabInfo info = new PrefabInfo();
				// An entry naming another prefab rule picks from that rule's list.
				info.FilteredList = p.HasAttribute("rule");
				// An entry with rule takes its Name from that attribute and ignores any name
				// attribute.
				info.Name = info.FilteredList ? p.GetAttribute("rule") : p.GetAttribute("name");
				info.Prob = number(p, "prob", 1f);
				info.MinCount = integer(p, "min", 0);
				// min defaults to 0 and max to int.MaxValue, so an unset max sets no practical
				// bound.
				info.MaxCount = integer(p, "max", int.MaxValue);
				info.Biome = p.GetAttribute("biome");
				r.prefabs.Add(info);
			}
			return r;
		}

		private static HubLayout readHubLayout(XmlElement _e)
		{
			HubLayout layout = new HubLayout();
			layout.Name = _e.GetAttribute("name");
			// The township name is matched ignoring case.
			layout.TownshipType = (HubCell.TownshipType)Enum.Parse(typeof(HubCell.TownshipType), _e.GetAttribute("township"), true);
			layout.Streets = new List<HubLayout.StreetInfo>();
			layout.Lots = new List<HubLayout.LotInfo>();
			foreach (XmlElement s in _e.SelectNodes("street"))
			{
				layout.Streets.Add(new HubLayout.StreetInfo { Name = s.GetAttribute("name"), StartPoint = vector(s, "start"), EndPoint = vector(s, "end"), PathMaterial = block(s, "path_material"), PathRadius = integer(s, "path_radius", 3) });
			}
			foreach (XmlElement l in _e.SelectNodes("lot"))
			{
				// Lots without zoning get LotType.Any, and rotation defaults to 0.
				layout.Lots.Add(new HubLayout.LotInfo { Name = l.GetAttribute("name"), Position = vector(l, "position"), Size = vector(l, "size"), RotationFromNorth = integer(l, "rotation", 0), PrefabName = l.GetAttribute("prefab"), Zoning = l.HasAttribute("zoning") ? (HubCell.LotType)Enum.Parse(typeof(HubCell.LotType), l.GetAttribute("zoning"), true) : HubCell.LotType.Any, Condition = l.GetAttribute("condition"), Age = l.GetAttribute("age") });
			}
			return layout;
		}

		/// <summary>
		/// A custom terrain module from its <module name type ...> children, each reading the
		/// modules named before it.
		/// </summary>
		private static TGMCustom readGenerator(XmlElement _e)
		{
			TGMCustom tgm = new TGMCustom();
			// Passing the value a new TGMCustom already has as the default means only an explicit
			// attribute changes it.
			tgm.BaseHeight = integer(_e, "base_height", tgm.BaseHeight);
			tgm.UseOldFinalBlending = _e.GetAttribute("old_blending") == "true";
			// Modules are read in document order, and each source is looked up in ModuleDataDict
			// straight away. A module must therefore come after the modules it reads, or the
			// lookup throws and the load fails.
			foreach (XmlElement m in _e.SelectNodes("module"))
			{
				TGMCustom.IModuleData data = new TGMCustom.IModuleData();
				data.type = (LibNoiseModuleTypes)Enum.Parse(typeof(LibNoiseModuleTypes), m.GetAttribute("type"));
				data.seedAdditive = integer(m, "seed", 0);
				data.noSeed = m.GetAttribute("noseed") == "true";
				// The shared parameters are read for every module, even for types that ignore
				// them. The defaults are frequency 1, lacunarity 2, persistence 0.5 and six
				// octaves.
				double frequency = number(m, "frequency", 1f);
				double lacunarity = number(m, "lacunarity", 2f);
				double persistence = number(m, "persistence", 0.5f);
				int octaves = integer(m, "octaves", 6);
				switch (data.type)
				{
					case LibNoiseModuleTypes.FastNoise:
						data.module = new FastNoise { Frequency = frequency, Lacunarity = lacunarity, Persistence = persistence, OctaveCount = octaves };
						break;
					case LibNoiseModuleTypes.FastBillow:
						data.module = new FastBillow { Frequency = frequency, Lacunarity = lacunarity, Persistence = persistence, OctaveCount = octaves };
						break;
					case LibNoiseModuleTypes.Billow:
						data.module = new Billow { Frequency = frequency, Lacunarity = lacunarity, Persistence = persistence, OctaveCount = octaves };
						break;
					case LibNoiseModuleTypes.FastRidgedMultifractal:
						// The ridged types take no persistence.
						data.module = new FastRidgedMultifractal { Frequency = frequency, Lacunarity = lacunarity, OctaveCount = octaves };
						break;
					case LibNoiseModuleTypes.RidgedMultifractal:
						data.module = new RidgedMultifractal { Frequency = frequency, Lacunarity = lacunarity, OctaveCount = octaves };
						break;
					case LibNoiseModuleTypes.FastNoiseBasis:
						data.module = new FastNoiseBasis();
						break;
					case LibNoiseModuleTypes.Voronoi:
						data.module = new Voronoi { Frequency = frequency, Displacement = number(m, "displacement", 1f), DistanceEnabled = m.GetAttribute("distance") == "true" };
						break;
					case LibNoiseModuleTypes.FastTurbulence:
						// FastTurbulence wraps the one earlier module named by source and, unlike
						// ScaleBiasOutput and Add, keeps the noseed attribute as given.
						data.module = new FastTurbulence(tgm.ModuleDataDict[m.GetAttribute("source")].module) { Frequency = frequency, Power = number(m, "power", 1f), Roughness = integer(m, "roughness", 3) };
						break;
					case LibNoiseModuleTypes.ScaleBiasOutput:
						data.module = new ScaleBiasOutput(tgm.ModuleDataDict[m.GetAttribute("source")].module) { Scale = number(m, "scale", 1f), Bias = number(m, "bias", 0f) };
						// noSeed is forced on here regardless of the noseed attribute.
						data.noSeed = true;
						break;
					case LibNoiseModuleTypes.Add:
						data.module = new Add(tgm.ModuleDataDict[m.GetAttribute("source1")].module, tgm.ModuleDataDict[m.GetAttribute("source2")].module);
						data.noSeed = true;
						break;
				}
				// A module is registered under its name only after it is built, so later modules
				// can use it. A repeated name replaces the entry, but modules already built keep
				// the old source.
				tgm.ModuleDataDict[m.GetAttribute("name")] = data;
			}
			// output must name a module read above, or this lookup throws.
			tgm.OutputModule = tgm.ModuleDataDict[_e.GetAttribute("output")].module;
			return tgm;
		}

		/// <summary>
		/// Each child becomes a FilterData keyed by its name, with prob defaulting to 1.
		/// HasGridPosition records whether grid was written at all, because an absent grid reads as
		/// (0,0), the same as a written "0,0".
		/// </summary>
		private static Dictionary<string, FilterData> filters(XmlElement _e, string _child)
		{
			Dictionary<string, FilterData> result = new Dictionary<string, FilterData>();
			foreach (XmlElement c in _e.SelectNodes(_child))
			{
				FilterData fd = new FilterData();
				fd.Probability = number(c, "prob", 1f);
				fd.HasGridPosition = c.HasAttribute("grid");
				fd.GridPosition = vector(c, "grid");
				result[c.GetAttribute("name")] = fd;
			}
			return result;
		}

		private static Dictionary<string, float> probabilities(XmlElement _e, string _child)
		{
			Dictionary<string, float> result = new Dictionary<string, float>();
			foreach (XmlElement c in _e.SelectNodes(_child))
			{
				result[c.GetAttribute("name")] = number(c, "prob", 1f);
			}
			return result;
		}

		private static List<Vector2> ranges(XmlElement _e, string _attribute)
		{
			// Absent, the result is null rather than an empty list. For example, "0,0.3;0.6,1"
			// gives (0,0.3) and (0.6,1).
			if (!_e.HasAttribute(_attribute))
			{
				return null;
			}
			List<Vector2> result = new List<Vector2>();
			foreach (string pair in _e.GetAttribute(_attribute).Split(';'))
			{
				result.Add(parseVector(pair));
			}
			return result;
		}

		private static Vector2 vector(XmlElement _e, string _attribute)
		{
			return _e.HasAttribute(_attribute) ? parseVector(_e.GetAttribute(_attribute)) : Vector2.zero;
		}

		private static Vector2 parseVector(string _s)
		{
			// The text needs at least two comma-separated parts: "5" throws
			// IndexOutOfRangeException, and parts after the second are ignored.
			string[] parts = _s.Split(',');
			return new Vector2(Utils.ParseFloat(parts[0]), Utils.ParseFloat(parts[1]));
		}

		private static float number(XmlElement _e, string _attribute, float _default)
		{
			return _e.HasAttribute(_attribute) ? Utils.ParseFloat(_e.GetAttribute(_attribute)) : _default;
		}

		private static int integer(XmlElement _e, string _attribute, int _default)
		{
			// int.Parse throws on text such as "2.5", so integer attributes must be whole numbers.
			return _e.HasAttribute(_attribute) ? int.Parse(_e.GetAttribute(_attribute)) : _default;
		}

		private static BlockValue block(XmlElement _e, string _attribute)
		{
			// A missing material means air, while a present name is resolved through
			// Block.GetBlockValue.
			return _e.HasAttribute(_attribute) ? Block.GetBlockValue(_e.GetAttribute(_attribute)) : BlockValue.Air;
		}
	}
}
