/*
 * Holds the loaded world-generation rules in one static RWGRules instance. These are named
 * rulesets, cell, hub, wilderness, prefab and biome spawn rules, hub layouts, and named terrain
 * and biome generators. The current ruleset and generators are looked up by name on each access; a
 * default name fills in when none is set, and null is returned when the name is unknown. Each
 * Ruleset picks a cell rule for a grid position from an RNG seeded with the world seed, either by
 * a pinned position or by weighted random choice.
 */
using System.Collections.Generic;
using RWG2;
using RWG2.Rules;
using RWG2.MathUtils;

using RWG2.TerrainGenerators;
using UnityEngine;

namespace RWG2.Rules
{
    public static partial class RulesFromXml
    {
        /// <summary>
        /// Drops the current rules singleton; RWGRules.Instance reads null until a new RWGRules is
        /// constructed.
        /// </summary>
        public static void Cleanup()
        {
            if (RWGRules.Instance != null)
                RWGRules.Instance = null;
        }
    }

    public class RWGRules
    {
        /// <summary>
        /// Set by every constructor call, so the most recently constructed RWGRules becomes
        /// current.
        /// </summary>
        public static RWGRules Instance;

        public string RulesetName;
        // Ruleset definitions the server can use
        public Dictionary<string, Ruleset> Rulesets;

        public Dictionary<string, CellRule> CellRules;
        public Dictionary<string, HubRule> HubRules;
        public Dictionary<string, WildernessRule> WildernessRules;
        public Dictionary<string, PrefabSpawnRule> PrefabSpawnRules;
        public Dictionary<string, PrefabInfo> Prefabs;
        public List<BiomeSpawnRule> BiomeSpawnRules;

        public Dictionary<string, HubLayout> HubLayouts;

        public Dictionary<string, TGMCustom> TerrainGenerators;
        public Dictionary<string, TGMCustom> BiomeGenerators;

        public RWGRules()
        {
            Instance = this;

            Rulesets = new Dictionary<string, Ruleset>();

            CellRules = new Dictionary<string, CellRule>();
            HubRules = new Dictionary<string, HubRule>();
            WildernessRules = new Dictionary<string, WildernessRule>();
            PrefabSpawnRules = new Dictionary<string, PrefabSpawnRule>();
            Prefabs = new Dictionary<string, PrefabInfo>();
            BiomeSpawnRules = new List<BiomeSpawnRule>();
            HubLayouts = new Dictionary<string, HubLayout>();

            TerrainGenerators = new Dictionary<string, TGMCustom>();
            BiomeGenerators = new Dictionary<string, TGMCustom>();
        }

        public Ruleset CurrentRuleset
        {
            get
            {
                // A missing name is replaced by the default and kept, so later reads use the
                // stored value.
                if (RulesetName == null)
                    RulesetName = A.IT.CC(203006);

                if (Rulesets == null)
                    return null;

                if (!Rulesets.ContainsKey(RulesetName))
                    return null;

                return Rulesets[RulesetName];
            }
        }

        /// <summary>
        /// Null when there is no current ruleset or its generator name is not registered. A null
        /// generator name is first set to the default and written back into the ruleset.
        /// </summary>
        public RWG2.TerrainGenerators.TGMCustom CurrentTerrainGenerator
        {
            get
            {
                if (CurrentRuleset == null)
                    return null;

                if (CurrentRuleset.TerrainGenerator == null)
                    CurrentRuleset.TerrainGenerator = A.IT.CC(203006);

                if (TerrainGenerators == null)
                    return null;

                if (!TerrainGenerators.ContainsKey(CurrentRuleset.TerrainGenerator))
                    return null;

                return TerrainGenerators[CurrentRuleset.TerrainGenerator];
            }
        }

        /// <summary>
        /// Same lookup as CurrentTerrainGenerator, against BiomeGenerators and the ruleset's
        /// BiomeGenerator name.
        /// </summary>
        public RWG2.TerrainGenerators.TGMCustom CurrentBiomeGenerator
        {
            get
            {
                if (CurrentRuleset == null)
                    return null;

                if (CurrentRuleset.BiomeGenerator == null)
                    CurrentRuleset.BiomeGenerator = A.IT.CC(203006);

                if (BiomeGenerators == null)
                    return null;

                if (!BiomeGenerators.ContainsKey(CurrentRuleset.BiomeGenerator))
                    return null;

                return BiomeGenerators[CurrentRuleset.BiomeGenerator];
            }
        }

        public Prefab GetPrefab(string _name)
        {
            return RWGCore.Instance.PrefabDecorator.GetPrefab(_name);
        }
    }

    public class FilterData
    {
        public bool HasGridPosition;
        public Vector2 GridPosition;
        /// <summary>
        /// Weight used in random selection; the default of 1 makes entries without an explicit
        /// value count equally.
        /// </summary>
        public float Probability = 1f;

        public FilterData()
        {
        }


    }

    public class Ruleset
    {
        public string Name;
        public int CellCacheSize;
        public int CellSize;
        /// <summary>
        /// BaseRWGDataLoader reads this as an integer, dropping any fraction.
        /// </summary>
        public float CellOffset;
        public int GenerationDistanceFromCenter;

        /// <summary>
        /// For example, 100 gives 10000; RWGBiomeGenerator treats 0 as no limit.
        /// </summary>
        public int MaxGenDistSqr
        {
            get
            {
                return GenerationDistanceFromCenter * GenerationDistanceFromCenter;
            }
        }

        public string TerrainGenerator = A.IT.CC(203006);
        public string BiomeGenerator = A.IT.CC(203006);

        /// <summary>
        /// Keys are names looked up in RWGRules.Instance.CellRules; the values say where or how
        /// often each rule applies.
        /// </summary>
        public Dictionary<string, FilterData> CellRules;

        /// <summary>
        /// The RNG is seeded with the world seed plus a hash of the position text. A filter pinned
        /// to exactly this position is returned at once if its rule exists.
        /// </summary>
        public CellRule GetRandomCellRule(Vector2i _gridPos)
        {
            RNG rng = new RNG(RWGCore.Instance.Seed + _gridPos.ToString().GetStableHashCode());
            Vector2 vGridPos = new Vector2(_gridPos.x, _gridPos.y);
            float f_probTemp = 0;

            foreach (string st in CellRules.Keys)
            {
                FilterData fd = CellRules[st];
                if (fd.HasGridPosition)
                {
                    if (fd.GridPosition == vGridPos && RWGRules.Instance.CellRules.ContainsKey(st))
                        return RWGRules.Instance.CellRules[st];
                }

                // Pinned entries add their probability to the total too, even when they do not
                // match this position.
                f_probTemp += fd.Probability;
            }
            
            // With all weights zero, or no entries, no rule is chosen.
            if (f_probTemp == 0)
            {
                return null;
            }

            // Walks the normalized cumulative weights. For example, weights 1 and 3 give a total
            // of 4 and steps 0.25 and 1.0, so a draw of 0.6 picks the second key. If the picked
            // key is not a known cell rule, the next key whose step still exceeds the draw is used
            // instead.
            double d_rand = rng.NextDouble();
            float f_step = 0;
            foreach (string st in CellRules.Keys)
            {
                FilterData fd = CellRules[st];
                f_step += fd.Probability / f_probTemp;

                if (d_rand < f_step)
                {
                    if (RWGRules.Instance.CellRules.ContainsKey(st))
                        return RWGRules.Instance.CellRules[st];
                }
            }

            // Reached when the draw selects no key that has a known rule.
            return null;
        }
    }
}
