/*
 * Produces a per-column terrain value from seeded Perlin fractal noise. SetSeed builds the layered
 * noise generators. GetValue samples only the base layer, remapped to 0..1. SetSeed must run
 * before GetValue, because the generators are created only there.
 */
using System;
using UnityEngine;
using RWG2.Rules;

namespace RWG2.PopulationModifiers
{
    internal class LivingNoiseFillerModifier : TGMAbstract
    {
        private float[] cachedValues;
        private int cacheWidth;
        private int cacheHeight;
        private int cacheDepth;
        private TS_PerlinNoise baseNoise;
        private TS_PerlinNoise hillNoise;
        private TS_PerlinNoise ridgeNoise;
        private TS_PerlinNoise lowFrequencyNoise;
        private TS_PerlinNoise detailNoise;
        private TS_PerlinNoise extraNoise;
        private int currentSeed;

        private float GetBaseValue(float x, float z)
        {
            // The fBm output is shifted from roughly -1..1 to 0..1 and then clamped. For example,
            // -0.2 becomes 0.4.
            return TeraMath.clamp((baseNoise.fBm(0.004f * x, 0f, 0.004f * z) + 1f) / 2f);
        }

        private float GetDetailValue(float x, float y, float z)
        {
            float noise = detailNoise.fBm(x * 0.01f, y * 0.008f, z * 0.01f) - 0.1f;
            return (noise + 1f) * 0.5f;
        }

        private float GetLowFrequencyValue(float x, float y, float z)
        {
            float noise = lowFrequencyNoise.fBm(x * 0.002f, y * 0.001f, z * 0.002f);
            return (noise + 1f) * 0.5f;
        }

        private float GetHillValue(float x, float z)
        {
            // The value is multiplied by 8 before clamping, so small hill noise values rise
            // steeply.
            return TeraMath.clamp(hillNoise.fBm(0.0009f * x, 0f, 0.0009f * z) * 8f);
        }

        private float GetRidgeValue(float x, float z)
        {
            // The square root of the magnitude lifts values near zero. For example, an fBm of 0.25
            // gives sqrt 0.5, then (0.5 - 0.1) * 7 = 2.8 before the clamp.
            return TeraMath.clamp((Mathf.Sqrt( Math.Abs(ridgeNoise.fBm(0.0008f * x, 0f, 0.0008f * z)) ) - 0.1f) * 7f);
        }

        public override void SetSeed(int _seed)
        {
            // Generators are rebuilt only when none exist yet or the seed changes. Each layer uses
            // the seed plus a distinct offset, so the layers differ.
            if (this.baseNoise == null || this.currentSeed != _seed)
            {
                this.baseNoise = new TS_PerlinNoise(_seed);
                this.baseNoise.setOctaves(3);
                this.hillNoise = new TS_PerlinNoise(_seed + 1);
                this.hillNoise.setOctaves(3);
                this.ridgeNoise = new TS_PerlinNoise(_seed + 2);
                this.ridgeNoise.setOctaves(3);
                this.lowFrequencyNoise = new TS_PerlinNoise(_seed + 3);
                this.lowFrequencyNoise.setOctaves(3);
                this.detailNoise = new TS_PerlinNoise(_seed + 4);
                this.detailNoise.setOctaves(3);
                this.currentSeed = _seed;
            }
            this.IsSeedSet = true;
        }

        public override float GetValue(float _x, float _z, float _biomeIntens)
        {
            // Coordinates are truncated to int first, so positions within one unit cell sample the
            // same base noise.
            return this.GetBaseValue((int)_x, (int)_z);
        }
    }
}
