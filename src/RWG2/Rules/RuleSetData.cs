/*
 * Holds the ruleset data loaded for world generation, along with the weighted random pickers that
 * choose hub rules, wilderness rules, spawn rules and prefabs. Each picker seeds a generator from
 * the world seed plus a hash of the position's string form, so the choice depends on the position.
 * Names picked from a rule's weight table are resolved through the matching tables on
 * RWGRules.Instance. PrefabInfo entries can point to nested spawn rules, so prefab selection
 * recurses. SpawnedCount, MinCount and MaxCount on those entries control how often each prefab can
 * be chosen.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UniLinq;
using Noemax.GZip;
using RWG2.MathUtils;
using DeJson;
using RWG2.Rules;

#region RuleSet
namespace RWG2.Rules {
	/// <summary>
	/// Per-cell rules. HubRules and WildernessRules map rule names to relative weights, and the
	/// names are looked up in RWGRules.Instance when a rule is picked.
	/// </summary>
	public class CellRule {
		public string Name;
		public Vector2 CavesMinMax;
		public BlockValue PathMaterial;
		public int PathRadius;
		public Dictionary<string, float> HubRules;
		public Dictionary<string, float> WildernessRules;

		public CellRule () {
		}

		/// <summary>
		/// Picks a hub rule name by weight. For example, with weights {A:1, B:3} the sum is 4; a
		/// roll of 0.5 passes A's running total of 0.25 and is below B's total of 1.0, so B is
		/// chosen.
		/// </summary>
		public HubRule GetRandomHubRule(Vector2 _pos) {
			RNG rand = new RNG (RWGCore.Instance.Seed + _pos.ToString().GetStableHashCode ());
			
			float probSum = 0;
			foreach (string ruleName in HubRules.Keys) {
				probSum += HubRules[ruleName];
			}

			// A zero weight sum, including an empty table, means no hub rule is picked.
			if (probSum == 0)
			    return null;

			float p = 0;
			double r = rand.NextDouble();
			foreach (string ruleName in HubRules.Keys) {
				float prob = HubRules[ruleName];
				p += prob / probSum;
				
				// Once r < p, every later entry also passes, so the method returns the first name
				// at or after the rolled slot that RWGRules knows, or null if there is none.
				if (r < p) {
					if (RWGRules.Instance.HubRules.ContainsKey(ruleName)) {
						return RWGRules.Instance.HubRules[ruleName];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Same weighted pick as GetRandomHubRule, but over WildernessRules.
		/// </summary>
		public WildernessRule GetRandomWildernessRule(Vector2 _pos) {
			RNG rand = new RNG (RWGCore.Instance.Seed + _pos.ToString().GetStableHashCode ());

			float probSum = 0;
			foreach (string ruleName in WildernessRules.Keys) {
				probSum += WildernessRules[ruleName];
			}
            
			if (probSum == 0)
				return null;

			float p = 0;
			double r = rand.NextDouble();
			foreach (string ruleName in WildernessRules.Keys) {
				float prob = WildernessRules[ruleName];
				p += prob / probSum;

				if (r < p) {
					if (RWGRules.Instance.WildernessRules.ContainsKey(ruleName)) {
						return RWGRules.Instance.WildernessRules[ruleName];
					}
				}
			}
			return null;
		}

	}

	/// <summary>
	/// A hub's size ranges, path settings, optional layout name and prefab spawn rule weights.
	/// </summary>
	public class HubRule{
		public string Name;
		public HubCell.BiomeCellType HubType;
		public Vector2 WidthMinMax;
		public Vector2 HeightMinMax;
		public BlockValue PathMaterial;
		public int PathRadius;
		public string HubLayoutName;
		public Dictionary<string, FilterData> PrefabSpawnRules;

		public HubRule() {

		}

		/// <summary>
		/// True when HubLayoutName is set and not empty.
		/// </summary>
		public bool HasHubLayout {
			get { return HubLayoutName != null && HubLayoutName.Length > 0; }
		}

		/// <summary>
		/// Same weighted pick as in CellRule, using each FilterData.Probability as the weight and
		/// resolving names in RWGRules.Instance.PrefabSpawnRules.
		/// </summary>
		public PrefabSpawnRule GetRandomPrefabSpawnRule(Vector2 _pos){
			RNG rand = new RNG (RWGCore.Instance.Seed + _pos.ToString ().GetStableHashCode ());

			float probSum = 0;
			foreach (string ruleName in PrefabSpawnRules.Keys) {
				probSum += PrefabSpawnRules[ruleName].Probability;
			}

			if (probSum == 0)
				return null;
			
			float p = 0;
			double r = rand.NextDouble();
			foreach(string ruleName in PrefabSpawnRules.Keys){
				float prob = PrefabSpawnRules[ruleName].Probability;
				p += prob / probSum;

				if (r < p) {
					if(RWGRules.Instance.PrefabSpawnRules.ContainsKey(ruleName))
						return RWGRules.Instance.PrefabSpawnRules[ruleName];
				}
			}

			return null;
		}
	}

	public class WildernessRule{
		public string Name;
		public Vector2 SpawnMinMax;
		public BlockValue PathMaterial;
		public int PathRadius;
		public Dictionary<string, FilterData> PrefabSpawnRules;

		public WildernessRule() {

		}
		
		/// <summary>
		/// Same pick as HubRule.GetRandomPrefabSpawnRule, over this rule's table.
		/// </summary>
		public PrefabSpawnRule GetRandomPrefabSpawnRule(Vector2 _pos){
			RNG rand = new RNG (RWGCore.Instance.Seed + _pos.ToString ().GetStableHashCode ());

			float probSum = 0;
			foreach (string ruleName in PrefabSpawnRules.Keys) {
				probSum += PrefabSpawnRules[ruleName].Probability;
			}
			
			if (probSum == 0)
				return null;

			float p = 0;
			double r = rand.NextDouble();
			foreach(string ruleName in PrefabSpawnRules.Keys){
				float prob = PrefabSpawnRules[ruleName].Probability;
				p += prob / probSum;

				if (r < p) {
					if(RWGRules.Instance.PrefabSpawnRules.ContainsKey(ruleName))
						return RWGRules.Instance.PrefabSpawnRules[ruleName];
				}
			}
			
			return null;
		}
	}
	
	/// <summary>
	/// A named list of prefab entries. Each entry is either a concrete prefab or, when FilteredList
	/// is set, a pointer to another spawn rule.
	/// </summary>
	public class PrefabSpawnRule{
		public string Name;
		public List<PrefabInfo> prefabs;

		public PrefabSpawnRule(){
			
		}

		/// <summary>
		/// Resets the counters on every entry; filtered entries also reset their nested rule's
		/// entries.
		/// </summary>
		public void ResetPrefabCounters(){
			for (int i = 0; i < this.prefabs.Count; i++) {
				this.prefabs[i].ResetCounters();
			}
		}

		/// <summary>
		/// Picks a prefab by weight from the entries that still fit the township, lot type, biome
		/// and lot size. It tries a second roll if the first one ends on entries that give back
		/// nothing.
		/// </summary>
		public PrefabInfo GetRandomPrefab(Vector2 pos, HubCell.TownshipType township = HubCell.TownshipType.Any, HubCell.LotType lotType = HubCell.LotType.Any, string biomeName = "", Vector2 lotSize = new Vector2()){
			RNG rand = new RNG (RWGCore.Instance.Seed + pos.ToString ().GetStableHashCode ());

			// Keeps entries below MaxCount. Filtered entries skip the other checks. Concrete
			// entries need a known prefab, an allowed township, and a matching type, where Any
			// excludes CityBlock prefabs. They also need the biome to be allowed and not
			// disallowed (an empty list is no restriction) and must fit the lot in either
			// orientation.
			List<PrefabInfo> tempPrefabs = prefabs.Where(a => a.SpawnedCount < a.MaxCount
			                                             && (a.FilteredList ? true
			                                             : RWGRules.Instance.GetPrefab(a.Name) != null
			                                             && (township == HubCell.TownshipType.Any || RWGRules.Instance.GetPrefab(a.Name).GetAllowedTownships().Contains(township.ToString().ToLower()))
			                                             && ((lotType == HubCell.LotType.Any && RWGRules.Instance.GetPrefab(a.Name).prefabType.ToLower() != HubCell.LotType.CityBlock.ToString().ToLower()) || RWGRules.Instance.GetPrefab(a.Name).prefabType.ToLower() == lotType.ToString().ToLower())
			                                             && (biomeName == string.Empty || (biomeName != string.Empty && (RWGRules.Instance.GetPrefab(a.Name).GetAllowedBiomes().Length == 0 || RWGRules.Instance.GetPrefab(a.Name).GetAllowedBiomes().Contains(biomeName))))
			                                             && (biomeName == string.Empty || (biomeName != string.Empty && (RWGRules.Instance.GetPrefab(a.Name).GetDisallowedBiomes().Length == 0 || RWGRules.Instance.GetPrefab(a.Name).GetDisallowedBiomes().Contains(biomeName) == false)))
			                                             && (lotSize == Vector2.zero || ((RWGRules.Instance.GetPrefab(a.Name).size.x <= lotSize.x && RWGRules.Instance.GetPrefab(a.Name).size.z <= lotSize.y) || (RWGRules.Instance.GetPrefab(a.Name).size.x <= lotSize.y && RWGRules.Instance.GetPrefab(a.Name).size.z <= lotSize.x))))).OrderByDescending(a => a.MinCount).ThenBy(a => a.Prob).ToList();

			float pSum = 0;

			// The candidates are shuffled with a seed from the world seed and the position.
			XUtils.Shuffle (RWGCore.Instance.Seed + pos.ToString ().GetStableHashCode (), ref tempPrefabs);

			float p = (float)rand.NextDouble ();
			for (int i = 0; i < tempPrefabs.Count; i++) {
				// Outside CityBlock lots, "roadexit" is left out of both the weight sum and the
				// pick.
				if(lotType != HubCell.LotType.CityBlock && tempPrefabs[i].Name == "roadexit")
					continue;

				pSum += tempPrefabs [i].Prob;
			}


			// When no candidate has any weight, the method returns null.
			if (pSum == 0)
				return null;

			float pp = 0;
			for (int i = 0; i < tempPrefabs.Count; i ++){
				if(lotType != HubCell.LotType.CityBlock && tempPrefabs[i].Name == "roadexit")
					continue;

				float prob = tempPrefabs [i].Prob;
				pp += prob / pSum;

				// In CityBlock lots, "roadexit" is tried whenever the loop reaches it, whatever
				// the roll.
				if (p < pp || ((lotType == HubCell.LotType.CityBlock && tempPrefabs [i].Name == "roadexit"))) {
					PrefabInfo prefab = tempPrefabs[i].GetRandomPrefab(pos, township, lotType, biomeName, lotSize);
					if(prefab != null){
						// SpawnedCount is raised on this rule's entry. A nested pick also raises
						// its own entry, so both levels count.
						tempPrefabs [i].SpawnedCount++;
						return prefab;
					}
				}
			}

			// Second pass with a new roll, in case every entry from the first rolled slot onward
			// returned null.
			pp = 0;
			p = (float)rand.NextDouble ();
			for (int i = 0; i < tempPrefabs.Count; i ++){
				if(lotType != HubCell.LotType.CityBlock && tempPrefabs[i].Name == "roadexit")
					continue;
				
				float prob = tempPrefabs [i].Prob;
				pp += prob / pSum;

				float minCount = pp;

				if (p < minCount || ((lotType == HubCell.LotType.CityBlock && tempPrefabs [i].Name == "roadexit"))) {
					PrefabInfo prefab = tempPrefabs[i].GetRandomPrefab(pos, township, lotType, biomeName, lotSize);
					if(prefab != null){
						tempPrefabs [i].SpawnedCount++;
						return prefab;
					}
				}
			}
			
			return null;
		}
	}

	/// <summary>
	/// One weighted entry. When FilteredList is set, Name names a nested PrefabSpawnRule rather
	/// than a prefab.
	/// </summary>
	public class PrefabInfo {
		public string Name;
		public float Prob;
		public int SpawnedCount;

		public bool FilteredList;
		public string Biome;
		public int MinCount;
		public int MaxCount;

		public PrefabInfo () {
		}

		/// <summary>
		/// Resetting also reaches entries of nested rules, recursively.
		/// </summary>
		public void ResetCounters(){
			SpawnedCount = 0;

			if (FilteredList && RWGRules.Instance.PrefabSpawnRules.ContainsKey (this.Name)) {
				for (int j = 0; j < RWGRules.Instance.PrefabSpawnRules [this.Name].prefabs.Count; j++) {
					RWGRules.Instance.PrefabSpawnRules [this.Name].prefabs [j].ResetCounters ();
				}
			}
		}

		/// <summary>
		/// A concrete entry returns itself. A filtered entry picks from its nested rule using the
		/// same filter, and returns null if that rule is unknown.
		/// </summary>
		public PrefabInfo GetRandomPrefab(Vector2 pos, HubCell.TownshipType township = HubCell.TownshipType.Any, HubCell.LotType lotType = HubCell.LotType.Any, string biomeName = "", Vector2 lotSize = new Vector2()){
			RNG rand = new RNG (RWGCore.Instance.Seed + pos.ToString ().GetStableHashCode ());

			if (!FilteredList)
				return this;

			if (!RWGRules.Instance.PrefabSpawnRules.ContainsKey (Name))
				return null;

			
			List<PrefabInfo> tempPrefabs = RWGRules.Instance.PrefabSpawnRules[Name].prefabs.Where(a => a.SpawnedCount < a.MaxCount
			                                                                               && (a.FilteredList ? true
			                                                                               : RWGRules.Instance.GetPrefab(a.Name) != null
			                                                                               && (township == HubCell.TownshipType.Any || RWGRules.Instance.GetPrefab(a.Name).GetAllowedTownships().Contains(township.ToString().ToLower()))
			                                                                               && ((lotType == HubCell.LotType.Any && RWGRules.Instance.GetPrefab(a.Name).prefabType.ToLower() != HubCell.LotType.CityBlock.ToString().ToLower()) || RWGRules.Instance.GetPrefab(a.Name).prefabType.ToLower() == lotType.ToString().ToLower())
			                                                                               && (biomeName == string.Empty || (biomeName != string.Empty && (RWGRules.Instance.GetPrefab(a.Name).GetAllowedBiomes().Length == 0 || RWGRules.Instance.GetPrefab(a.Name).GetAllowedBiomes().Contains(biomeName))))
			                                                                               && (biomeName == string.Empty || (biomeName != string.Empty && (RWGRules.Instance.GetPrefab(a.Name).GetDisallowedBiomes().Length == 0 || RWGRules.Instance.GetPrefab(a.Name).GetDisallowedBiomes().Contains(biomeName) == false)))
			                                                                               && (lotSize == Vector2.zero || ((RWGRules.Instance.GetPrefab(a.Name).size.x <= lotSize.x && RWGRules.Instance.GetPrefab(a.Name).size.z <= lotSize.y) || (RWGRules.Instance.GetPrefab(a.Name).size.x <= lotSize.y && RWGRules.Instance.GetPrefab(a.Name).size.z <= lotSize.x))))).OrderByDescending(a => a.MinCount).ThenBy(a => a.Prob).ToList();

			float p = (float)rand.NextDouble();
			float pp = 0;
			
			float pSum = 0;

			XUtils.Shuffle (RWGCore.Instance.Seed + pos.ToString ().GetStableHashCode (), ref tempPrefabs);

			for (int i = 0; i < tempPrefabs.Count; i++) {
				pSum += tempPrefabs [i].Prob;
			}

			if (pSum == 0)
				return null;

			for (int i = 0; i < tempPrefabs.Count; i ++){

				float prob = tempPrefabs [i].Prob;
				pp += prob / pSum;

				float minCount = pp;

				// Entries below their MinCount get a higher threshold. For example, with 4
				// candidates of equal weight the first threshold rises from 0.25 to 0.5.
				if (tempPrefabs [i].MinCount > 0) {
					if (tempPrefabs [i].SpawnedCount < tempPrefabs [i].MinCount) {
						minCount += 1.0f / tempPrefabs.Count;
					}
				}

				// Each entry draws a fresh roll here, unlike the single roll used in
				// PrefabSpawnRule.
				if (rand.NextDouble() < minCount) {
					PrefabInfo prefab = tempPrefabs[i].GetRandomPrefab(pos, township, lotType, biomeName, lotSize);
					if(prefab != null){
						tempPrefabs [i].SpawnedCount++;
						return prefab;
					}
				}
			}
			
			return null;
		}
	}

	/// <summary>
	/// Weight and value ranges for placing a biome; it holds data only.
	/// </summary>
	public class BiomeSpawnRule{
		public string Name;
		public List<Vector2> BiomeGenRanges;
		public List<Vector2> DistanceFromCenterRanges;
		public List<Vector2> TerrainGenRanges;
		public float probability;

		public BiomeSpawnRule(){
			
		}
	}

	/// <summary>
	/// Fixed hub plan: street segments and lots with position, size, rotation, prefab and zoning.
	/// </summary>
	public class HubLayout {
		public struct StreetInfo{
			public string Name;
			public Vector2 StartPoint;
			public Vector2 EndPoint;
			public BlockValue PathMaterial;
			public int PathRadius;
		}		

		public struct LotInfo{
			public string Name;
			public Vector2 Position;
			public Vector2 Size;
			public int RotationFromNorth;
			public string PrefabName;
			public HubCell.LotType Zoning;
			public string Condition;
			public string Age;
		}

		public string Name;
		public HubCell.TownshipType TownshipType;

		public List<StreetInfo> Streets;		
		public List<LotInfo> Lots;

		public HubLayout() {

		}
	}
}

#endregion
