/*
 * Produces terrain heights from a LibNoise module graph stored in OutputModule. ModuleDataDict
 * lists the modules that take a seed, so SetSeed must run before sampling to push seed +
 * seedAdditive into each of them. GetValue either returns the raw module output at (x, 0, z) or,
 * with UseOldFinalBlending, a mix of two scaled samples plus a centre falloff, softened above 120
 * and clamped using BaseHeight.
 */
using LibNoise;
using RWG2.Rules;
using UnityEngine;

namespace RWG2.TerrainGenerators
{
    public class TGMCustom : TGMAbstract
    {
        public enum GenerationTypes
        {
            Terrain,
            Biome
        }

        /// <summary>
        /// The type tag selects the cast used when seeding; noSeed excludes the module from
        /// seeding.
        /// </summary>
        public struct IModuleData
        {
            public IModule module;

            public LibNoiseModuleTypes type;

            public int seedAdditive;

            public bool noSeed;
        }

        private int seed;

        public LibNoise.IModule OutputModule;

        public int BaseHeight = 32;

        public bool UseOldFinalBlending = false;

        public System.Collections.Generic.Dictionary<string, IModuleData> ModuleDataDict;

        public TGMCustom()
        {
            ModuleDataDict = new System.Collections.Generic.Dictionary<string, IModuleData>();
        }

        public override void SetSeed(int _seed)
        {
            // Negative seeds are made positive before use.
            if (_seed < 0)
            {
                _seed = Mathf.Abs(_seed);
            }

            if (seed != _seed || OutputModule == null)
            {
                seed = _seed;
            }

            // Every call reseeds all listed modules, even when the seed is unchanged.
            parse();
            IsSeedSet = true;
        }

        private void parse()
        {
            foreach (string key in ModuleDataDict.Keys)
            {
                if (ModuleDataDict[key].noSeed)
                {
                    continue;
                }

                // Each module gets seed plus its additive, e.g. seed 100 and additive 7 give 107;
                // unlisted types are left unseeded and Voronoi is seeded after the switch.
                switch (ModuleDataDict[key].type)
                {
                    default:
                        continue;
                    case LibNoiseModuleTypes.FastNoise:
                        (ModuleDataDict[key].module as FastNoise).Seed = seed + ModuleDataDict[key].seedAdditive;
                        continue;
                    case LibNoiseModuleTypes.FastBillow:
                        (ModuleDataDict[key].module as FastBillow).Seed = seed + ModuleDataDict[key].seedAdditive;
                        continue;
                    case LibNoiseModuleTypes.FastRidgedMultifractal:
                        (ModuleDataDict[key].module as FastRidgedMultifractal).Seed = seed + ModuleDataDict[key].seedAdditive;
                        continue;
                    case LibNoiseModuleTypes.FastTurbulence:
                        (ModuleDataDict[key].module as FastTurbulence).Seed = seed + ModuleDataDict[key].seedAdditive;
                        continue;
                    case LibNoiseModuleTypes.FastNoiseBasis:
                        (ModuleDataDict[key].module as FastNoiseBasis).Seed = seed + ModuleDataDict[key].seedAdditive;
                        continue;
                    case LibNoiseModuleTypes.Billow:
                        (ModuleDataDict[key].module as Billow).Seed = seed + ModuleDataDict[key].seedAdditive;
                        continue;
                    case LibNoiseModuleTypes.RidgedMultifractal:
                        (ModuleDataDict[key].module as RidgedMultifractal).Seed = seed + ModuleDataDict[key].seedAdditive;
                        continue;
                    case LibNoiseModuleTypes.Voronoi:
                        break;
                }

                (ModuleDataDict[key].module as Voronoi).Seed = seed + ModuleDataDict[key].seedAdditive;
            }
        }

        public override float GetValue(float _x, float _z, float _biomeIntens)
        {
            if (UseOldFinalBlending)
            {
                return GetOldBlendedValue(_x, _z, _biomeIntens);
            }

            // Needs OutputModule to be set beforehand.
            return (float)OutputModule.GetValue(_x, 0.0, _z);
        }

        public float GetValue(float _x, float _z)
        {
            if (UseOldFinalBlending)
            {
                return GetOldBlendedValue(_x, _z, 1f);
            }

            return (float)OutputModule.GetValue(_x, 0.0, _z);
        }

        /// <summary>
        /// Samples at quarter scale times 0.25 plus a sample at eighth scale, halves the sum and
        /// adds the falloff. Above 120 the excess shrinks by (1 - excess / 135), e.g. 150 becomes
        /// 150 - 30 * 0.778, about 126.7. With BaseHeight 32 the clamp range is -24..188.
        /// </summary>
        private float GetOldBlendedValue(float x, float z, float biomeIntensity)
        {
            float falloff = GetCenterFalloff(x / RWGCore.TerrainDetailSpacing, z / RWGCore.TerrainDetailSpacing);
            float value = (float)OutputModule.GetValue(x * 0.25f, 0.0, z * 0.25f) * 0.25f;
            float detail = (float)OutputModule.GetValue(x * 0.125f, 0.0, z * 0.125f);
            value += detail;
            value *= 0.5f;
            value += falloff;
            if (value > 120f)
            {
                float excess = value - 120f;
                excess *= 1f - excess / 135f;
                value -= excess;
            }

            return Mathf.Clamp(value, -(BaseHeight - 8), 220 - BaseHeight);
        }

        /// <summary>
        /// With a positive generation distance the falloff is (1 - distance / CellSize) * 100
        /// clamped to 0..1, e.g. CellSize 1000 and distance 995 give 0.5, and it is 0 past
        /// CellSize; otherwise it is a constant 10.
        /// </summary>
        private float GetCenterFalloff(float x, float z)
        {
            Ruleset currentRuleset = RWGRules.Instance.CurrentRuleset;
            if (currentRuleset.GenerationDistanceFromCenter > 0)
            {
                Vector2 center = new Vector2(0f, 0f);
                float distance = Vector2.Distance(center, new Vector2(x, z));
                float cellSize = currentRuleset.CellSize;
                float ratio = 1f - distance / cellSize;
                return Mathf.Clamp(ratio * 100f, 0f, 1f);
            }

            return 10f;
        }
    }
}
