/*
 * Answers biome, sub-biome and height queries from the active RWGRules generators. GetBiomeId does
 * the main work: outside the generation radius it returns a fixed id. Otherwise it tests each
 * biome spawn rule's ranges against biome-generator noise, pre-trim terrain height and distance
 * from the origin, and later matches override earlier ones. Pre-trim heights come straight from
 * the rules' terrain generator, and post-trim heights from a lazily built RWGTerrainGenerator that
 * can take hub cell data. Sub-biomes are picked with per-index Perlin noise, and the humidity,
 * temperature and intensity queries return constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RWG2.Rules;
using RWG2;

namespace RWG2
{
    public class RWGBiomeGenerator : IBiomeProvider
    {
        private int seed;
        private string WorldName;

        /// <summary>
        /// Built on the first post-trim height query and reused afterwards.
        /// </summary>
        public RWGTerrainGenerator TerrainFromData;

        RWGCore theCore;

        /// <summary>
        /// Filtered copy of RWGRules.BiomeSpawnRules, built once on first use in GetBiomeId and
        /// reused after that.
        /// </summary>
        List<BiomeSpawnRule> BiomeRules;

        /// <summary>
        /// One noise source per sub-biome index, sized to the largest sub-biome count of any biome.
        /// </summary>
        private PerlinNoise[] m_PerlinNoise;

        public RWGBiomeGenerator(int seed, DynamicPrefabDecorator dynamicDecorator, bool isDebugMode = false)
        {
            this.seed = seed;
            // The RWGCore is built with this generator before the biome map below is read from
            // RWGCore.Instance.
            theCore = new RWGCore(seed, dynamicDecorator, this, isDebugMode);

            int maxSubBiomeCount = 0;
            foreach (BiomeDefinition bd in RWGCore.Instance.WorldBiomes.GetBiomeMap().Values)
                maxSubBiomeCount = Utils.FastMax(bd.subbiomes.Count, maxSubBiomeCount);
            // For example, biomes with 2, 5 and 3 sub-biomes give five noise sources, constructed
            // with indices 0 to 4.
            m_PerlinNoise = new PerlinNoise[maxSubBiomeCount];
            for (int i = 0; i < m_PerlinNoise.Length; i++)
                m_PerlinNoise[i] = new PerlinNoise(i);
        }

        public void Init(int _seed, string _worldName, WorldBiomes _biomes, string _params1, string _params2)
        {
            WorldName = _worldName;
        }

        public float GetHumidityAt(int x, int z)
        {
            return 0f;
        }

        public float GetTemperatureAt(int x, int z)
        {
            return 0f;
        }

        public string GetWorldName()
        {
            return (WorldName != null) ? WorldName : string.Empty;
        }

        /// <summary>
        /// Tests sub-biomes in order and returns the first whose noise falls below its prob. The
        /// noise is sampled at the position scaled by that sub-biome's freq and shifted up by
        /// 0.375, so raw noise of -0.2 gives 0.175 and picks a sub-biome with prob 0.5. Returns -1
        /// for a null biome, when nothing matches, or when the sub-biomes outnumber the noise
        /// sources.
        /// </summary>
        public int GetSubBiomeIdxAt(BiomeDefinition bd, int _x, int _y, int _z, float _intensity)
        {
            if (bd == null)
                return -1;

            int subBiomeIdx = 0;
            while ((bd.subbiomes.Count > 0) && (subBiomeIdx < bd.subbiomes.Count) && (subBiomeIdx < m_PerlinNoise.Length))
            {
                float noise = (float)(m_PerlinNoise[subBiomeIdx].Noise(_x * bd.subbiomes[subBiomeIdx].freq, 0, _z * bd.subbiomes[subBiomeIdx].freq) + 0.375f);                
                if (noise < bd.subbiomes[subBiomeIdx].prob)
                    return subBiomeIdx;
                subBiomeIdx++;
            }

            return -1;
        }

        /// <summary>
        /// Block type of the biome's first layer, or 0 when the biome has no layers.
        /// </summary>
        public int DistTerrainGetBlockID(int _x, int _z)
        {
            float _intensity;
            BiomeDefinition bd = GetBiomeAt(_x, _z, out _intensity);

            if (bd.m_Layers.Count > 0)
            {
                BiomeLayer baseLayer = bd.m_Layers[0];
                int blockID = baseLayer.m_Block.m_BlockValue.type;

                return blockID;
            }
            else
            {
                return 0;
            }
        }

        public BiomeDefinition GetBiomeAt(int _x, int _z, out float _intensity)
        {
            // The returned id indexes BiomeDefinitions directly. The pre-trim height is passed in,
            // so GetBiomeId does not sample it again.
            return RWGCore.Instance.BiomeDefinitions[GetBiomeId(_x, _z, out _intensity, GetPreTrimHeightAt(_x, _z))];
        }

        public BiomeIntensity GetBiomeIntensityAt(int _x, int _z)
        {
            return BiomeIntensity.Default;
        }

        /// <summary>
        /// Samples the terrain generator at coordinates scaled by TerrainDetailSpacing, with a
        /// third argument of 1; returns 0 when no terrain generator is set.
        /// </summary>
        public float GetPreTrimHeightAt(float x, float z)
        {
            if (RWGRules.Instance.CurrentTerrainGenerator != null)
                return RWGRules.Instance.CurrentTerrainGenerator.GetValue(x * RWGCore.TerrainDetailSpacing, z * RWGCore.TerrainDetailSpacing, 1f);
            else
                return 0;
        }

        /// <summary>
        /// Coordinates are truncated to int before the lookup, so 10.9 and 10.1 give the same
        /// height.
        /// </summary>
        public float GetPostTrimHeightAt(float x, float z, HubCell _hubCell = null)
        {
            if (TerrainFromData == null)
            {
                TerrainFromData = new RWGTerrainGenerator();
                TerrainFromData.Init(GameManager.Instance.World, this, seed);
            }

            return TerrainFromData.GetDistTerrainHeight((int)x, (int)z, _hubCell);
        }

        public float GetFinalWorldHeightAt(float x, float z)
        {
            // The result sits half a unit below the post-trim height.
            return GetPostTrimHeightAt(x, z) - 0.5f;
        }
        
        public byte GetBiomeId(int x, int z)
        {
            float _intensity;
            BiomeDefinition bd = GetBiomeAt(x, z, out _intensity);

            return bd.m_Id;
        }

        /// <summary>
        /// A worldHeight of -10000 means none was given, and the pre-trim height is sampled here.
        /// The intensity is always set to 1.
        /// </summary>
        public byte GetBiomeId(int x, int z, out float _intensity, float worldHeight = -10000)
        {
            _intensity = 1f;

            if (worldHeight == -10000)
                worldHeight = GetPreTrimHeightAt(x, z);

            // Outside the generation radius the fixed id 7 is returned. For example,
            // GenerationDistanceFromCenter 100 gives 10000, and (60, 80) gives 3600 + 6400 =
            // 10000, which is not below it, so 7. A radius of 0 turns this check off.
            if ((RWGRules.Instance.CurrentRuleset.MaxGenDistSqr > 0) && (((x * x) + (z * z)) >= RWGRules.Instance.CurrentRuleset.MaxGenDistSqr))
                return (byte)7;

            // Keeps only rules that have at least one non-zero range in any of their three lists.
            // The lists are checked in the order shown, and each rule is added at most once.
            if (BiomeRules == null)
            {
                BiomeRules = new List<BiomeSpawnRule>();

                for (int i = 0; i < RWGRules.Instance.BiomeSpawnRules.Count; i++)
                {
                    BiomeSpawnRule bsr = RWGRules.Instance.BiomeSpawnRules[i];

                    bool ruleAdded = false;
                    if (bsr.BiomeGenRanges != null)
                    {
                        for (int j = 0; j < bsr.BiomeGenRanges.Count; j++)
                        {
                            if (bsr.BiomeGenRanges[j] != Vector2.zero)
                            {
                                BiomeRules.Add(bsr);
                                ruleAdded = true;
                                break;
                            }
                        }

                        if (ruleAdded)
                            continue;
                    }

                    if (bsr.DistanceFromCenterRanges != null)
                    {
                        for (int j = 0; j < bsr.DistanceFromCenterRanges.Count; j++)
                        {
                            if (bsr.DistanceFromCenterRanges[j] != Vector2.zero)
                            {
                                BiomeRules.Add(bsr);
                                ruleAdded = true;
                                break;
                            }
                        }

                        if (ruleAdded)
                            continue;
                    }

                    if (bsr.TerrainGenRanges != null)
                    {
                        for (int j = 0; j < bsr.TerrainGenRanges.Count; j++)
                        {
                            if (bsr.TerrainGenRanges[j] != Vector2.zero)
                            {
                                BiomeRules.Add(bsr);
                                ruleAdded = true;
                                break;
                            }
                        }

                        if (ruleAdded)
                            continue;
                    }
                }
            }

            byte returnVal = 7;
            bool setBiome = false;

            // The noise is sampled once per call and compared with every BiomeGenRanges entry.
            float biomeGenNoise = RWGRules.Instance.CurrentBiomeGenerator.GetValue(x, z);
            // Every rule is tested and every match overwrites returnVal, so the last matching
            // check wins. For example, take rule A with BiomeGenRanges (0.2, 0.5) and a later rule
            // B with TerrainGenRanges (30, 60): noise 0.3 and height 40 match both, so B's biome
            // is returned. Bounds are inclusive at both ends, and with no match the id stays 7.
            for (int i = 0; i < BiomeRules.Count; i++)
            {
                if (BiomeRules[i].BiomeGenRanges != null)
                {
                    for (int j = BiomeRules[i].BiomeGenRanges.Count - 1; j >= 0; j--)
                    {
                        if ((biomeGenNoise >= BiomeRules[i].BiomeGenRanges[j].x) && (biomeGenNoise <= BiomeRules[i].BiomeGenRanges[j].y))
                        {
                            returnVal = RWGCore.Instance.WorldBiomes.GetBiome(BiomeRules[i].Name).m_Id;
                            setBiome = true;
                            break;
                        }
                    }
                }

                if (BiomeRules[i].TerrainGenRanges != null)
                {
                    for (int j = BiomeRules[i].TerrainGenRanges.Count - 1; j >= 0; j--)
                    {
                        if ((worldHeight >= BiomeRules[i].TerrainGenRanges[j].x) && (worldHeight <= BiomeRules[i].TerrainGenRanges[j].y))
                        {
                            returnVal = RWGCore.Instance.WorldBiomes.GetBiome(BiomeRules[i].Name).m_Id;
                            setBiome = true;
                            break;
                        }
                    }
                }

                if (BiomeRules[i].DistanceFromCenterRanges != null)
                {
                    for (int j = BiomeRules[i].DistanceFromCenterRanges.Count - 1; j >= 0; j--)
                    {
                        // Distance is the straight-line length of (x, z); for example, (30, 40)
                        // gives 50.
                        if ((new Vector2(x, z).magnitude >= BiomeRules[i].DistanceFromCenterRanges[j].x) && (new Vector2(x, z).magnitude <= BiomeRules[i].DistanceFromCenterRanges[j].y))
                        {
                            returnVal = RWGCore.Instance.WorldBiomes.GetBiome(BiomeRules[i].Name).m_Id;
                            setBiome = true;
                            break;
                        }
                    }
                }
            }

            // A resolved id of 0 is replaced by 12.
            if (returnVal == 0)
                returnVal = 12;

            return returnVal;
        }
    }
}
