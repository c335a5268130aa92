/*
 * Builds each 16x16 chunk column by column. For each column it resolves the hub cell and picks a
 * biome. It then takes the biome generator's pre-trim height, adjusts it through hub lot, path and
 * generator trimming, and fills base-level blocks, biome layers, resources and marching-cubes
 * densities downward from the surface. GetTerrainHeightAt writes terrainHeight, heightOffset and
 * currentHubCell into fields that GetDensityAt, isTerrainAt and fillDensityInBlock read later.
 * Those three therefore describe the column whose height was computed last. GetDistTerrainHeight
 * repeats the height calculation with the distant-terrain trimming variants and leaves that shared
 * state alone.
 */
using System;
using System.Linq;
using UnityEngine;
using RWG2.Rules;

namespace RWG2
{
    public class RWGTerrainGenerator : TerrainGeneratorWithBiomeResource
    { 
        private const float DefaultHeightBias = 0f; 
        private const float DefaultDensityBias = 0f; 
        private const int DefaultStepX = 1;
        private const int DefaultStepZ = 1;
        /// <summary>
        /// This is the vertical datum added to every trimmed height. GenerateTerrain also derives
        /// its level-fill ceiling from it as BaseHeight - 1, which is 31 by default.
        /// </summary>
        public static float BaseHeight = 32f;

        private IBiomeProvider rwgBiomeProvider;
        /// <summary>
        /// These fields hold per-column state written by GetTerrainHeightAt. The surface y is
        /// terrainHeight + BaseHeight + heightOffset.
        /// </summary>
        private float heightOffset;
        private float terrainHeight;
        private HubCell.PathInfo pathInfo;
        /// <summary>
        /// This is the hub cell of the column being generated. GenerateTerrain replaces it whenever
        /// a column lies in a different cell.
        /// </summary>
        private HubCell currentHubCell;
        private TGMAbstract defaultTerrainModule;
        private World generatorWorld;
        private int worldSeed;
        private TS_PerlinNoise terrainNoise;
        private TS_PerlinNoise[] resourceNoises = new TS_PerlinNoise[3];
        private bool hubHeightApplied;
        private float edgeNoise;

        /// <summary>
        /// Init must run before generation. It creates the fallback terrain module and the resource
        /// noise tiers, each tier seeded with seed + index and given one octave.
        /// </summary>
        public override void Init(World _world, IBiomeProvider _biomeProvider, int _seed)
        {
            base.Init(_world, _biomeProvider, _seed);

            defaultTerrainModule = new TGMHillsAndFlat();
            worldSeed = _seed;
            rwgBiomeProvider = _biomeProvider;
            generatorWorld = _world;
            terrainNoise = new TS_PerlinNoise(_seed);
            terrainNoise.setOctaves(3);
            for (int i = 0; i < resourceNoises.Length; i++)
            {
                resourceNoises[i] = new TS_PerlinNoise(_seed + i);
                resourceNoises[i].setOctaves(1);
            }
        }

        public override byte GetTerrainHeightAt(int worldX, int worldZ, BiomeDefinition _bd, float _biomeIntens)
        {
            float mul = 1f;
            // The height is stored in the field rather than a local, so the density and terrain
            // tests for this column see the same surface.
            terrainHeight = (rwgBiomeProvider as RWGBiomeGenerator).GetPreTrimHeightAt(worldX, worldZ);

            currentHubCell = RWGCore.Instance.GetBiomeCellByWorldPos(worldX, worldZ);
            // The default lowers the surface by half a block; trimming may overwrite it.
            heightOffset = -0.5f;
            // Lot and path trimming may each rewrite the multiplier, height and offset through
            // ref. A hub generator then sets the height directly and resets the multiplier to 1,
            // which discards the earlier scaling.
            if(currentHubCell != null)
            {
                bool lotUpdated = currentHubCell.AdjustLotTrimming(new Vector2(worldX, worldZ), ref mul, ref terrainHeight, ref heightOffset);
                bool pathUpdated = currentHubCell.AdjustPathTrimming(new Vector2(worldX, worldZ), ref mul, ref terrainHeight, ref heightOffset, true);
                if(currentHubCell.HubGenerator != null)
                {
                    currentHubCell.HubGenerator.SetModifiedTerrainHeight(ref terrainHeight, worldX, worldZ);
                    mul = 1f;
                    hubHeightApplied = true;
                }
            }

            terrainHeight *= mul;
            // Example with no hub cell: a pre-trim height of 10 gives 10 * 1 + 32 - 0.5 = 41.5,
            // which is clamped to 1..255 and truncated by the byte cast to 41.
            return (byte)(Mathf.Clamp(terrainHeight + (BaseHeight + heightOffset), 1, 255));
        }

        /// <summary>
        /// Uses the same trimming chain as GetTerrainHeightAt but through the Dist lot and path
        /// variants. It works only on locals, looks up the hub cell when null is passed, and
        /// returns an unrounded float clamped to 0..255.
        /// </summary>
        public float GetDistTerrainHeight(int worldX, int worldZ, HubCell _hubCell)
        {
            if(_hubCell == null)
            {
                _hubCell = RWGCore.Instance.GetBiomeCellByWorldPos(worldX, worldZ);
            }

            float mul = 1f;
            // define what the terrain height would be if no modifiers were used
            float distNoOcean = (rwgBiomeProvider as RWGBiomeGenerator).GetPreTrimHeightAt(worldX, worldZ);
            float distOffset = -0.5f;

            // trim the terrain height if on any shapes
            if(_hubCell != null)
            {
                // trim lots
                bool lotUpdated = _hubCell.AdjustDistLotTrimming( new Vector2(worldX, worldZ), ref mul, ref distNoOcean, ref distOffset );
                // trim paths
                bool pathUpdated = _hubCell.AdjustDistPathTrimming( new Vector2(worldX, worldZ), ref mul, ref distNoOcean, ref distOffset, true );
                if(_hubCell.HubGenerator != null)
                {
                    _hubCell.HubGenerator.SetModifiedTerrainHeight( ref distNoOcean, worldX, worldZ );
                    mul = 1f;
                }
            }

            distNoOcean *= mul;
            return Mathf.Clamp(distNoOcean + (RWGRules.Instance.CurrentTerrainGenerator.BaseHeight + distOffset), 0, 255);
        }

        public override sbyte GetDensityAt(int _xWorld, int _yWorld, int _zWorld, BiomeDefinition _bd, float _biomeIntensity)
        {
            // Returns the signed distance above the stored surface, scaled by 127. With a surface
            // of 41.5, y 41 gives -63, y 42 gives 63 and y 43 saturates at 127, so negative means
            // below the surface.
            return (sbyte)(Utils.FastClamp(((_yWorld - (terrainHeight + (BaseHeight + heightOffset))) * 127f), -128, 127));
        }

        public override UnityEngine.Vector3 GetTerrainNormalAt(int _xWorld, int _zWorld, BiomeDefinition _bd, float _biomeIntensity)
        {
            // Biomes without their own terrain module fall back to the module created in Init.
            // Coordinates are scaled by the detail spacing.
            TGMAbstract tGMAbstract = _bd.m_Terrain == null ? defaultTerrainModule : _bd.m_Terrain;
            return tGMAbstract.GetNormal(_xWorld * RWGCore.TerrainDetailSpacing, _zWorld * RWGCore.TerrainDetailSpacing, _biomeIntensity);
        }

        protected override bool isTerrainAt(int _x, int _y, int _z)
        {
            // The comparison is strict: with a surface of 41.5, y 41 is terrain and y 42 is not.
            return _y < terrainHeight + (BaseHeight + heightOffset);
        }

        /// <summary>
        /// Returns the squared distance without a square root; the Vector2 overload compares only x
        /// and y.
        /// </summary>
        protected float DistanceSqr(Vector2 pointA, Vector2 pointB)
        {
            Vector3 offset = pointA - pointB;
            return (offset.x * offset.x) + (offset.y * offset.y);
        }
        protected float DistanceSqr(Vector3 pointA, Vector3 pointB)
        {
            Vector3 offset = pointA - pointB;
            return (offset.x * offset.x) + (offset.y * offset.y) + (offset.z * offset.z);
        }

        protected override void fillDensityInBlock(Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
        {
            // The value is positive above the stored surface and negative below it, the same
            // quantity that GetDensityAt scales.
            float terrainSurface = _y - (terrainHeight + (BaseHeight + heightOffset));
            sbyte newDensity = -128;
            bool modDensity = false;

            // Caves are carved only into non-air blocks of a hub cell that has caves, and never at
            // y 0 or 1. When CalculateCaves returns true, it supplies the replacement block and
            // density.
            if(currentHubCell != null && currentHubCell.currentCaves.Count > 0)
            {
                if(!_blockValue.Equals(BlockValue.Air))
                {
                    Vector3i worldBlockPos = _chunk.ToWorldPos(new Vector3i(_x, _y, _z));

                    BlockValue newBlockValue = BlockValue.Air;
                    sbyte caveDensity = 127;
                    float heightFromWalkableSurface = (terrainHeight + (BaseHeight + heightOffset));
                    if(currentHubCell.currentCaves.Count > 0 && _y > 1)
                    {
                        if(currentHubCell.CalculateCaves(new UnityEngine.Vector3(worldBlockPos.x, worldBlockPos.y, worldBlockPos.z), ref heightFromWalkableSurface, terrainSurface, ref newBlockValue, ref caveDensity) != false)
                        {
                            BlockValue previousValue = _chunk.SetBlock((WorldBase)generatorWorld, _x, _y, _z, newBlockValue);
                            newDensity = caveDensity;
                            modDensity = true;
                        }
                    }
                }
            }

            // Without a cave hit, the density follows the plain surface gradient.
            if(!modDensity)
            {
                newDensity = (sbyte)(Utils.FastClamp((terrainSurface * 127f), -128, 127));
            }
            
            // Zero density lies on the marching-cubes boundary. For cells below the surface, or
            // less than 1/128 above it, zero is pushed to -1, the value GenerateTerrain writes for
            // terrain-shaped fill blocks.
            if(terrainSurface < 0.0078125f && newDensity == 0)
            {
                newDensity = -1;
            }
            sbyte actualNewDensity = _chunk.SetDensity(_x, _y, _z, newDensity);
        }

        public override void GenerateTerrain(World _world, Chunk _chunk, System.Random _random)
        {
            // Resolves the hub cell once from the chunk origin. The column loop switches cells and
            // recomputes chunk details only when a column lies in another cell.
            if(currentHubCell == null)
            {
                currentHubCell = RWGCore.Instance.GetBiomeCellByWorldPos(_chunk.GetWorldPos().x, _chunk.GetWorldPos().z);
            }
            currentHubCell?.CalculateChunkDetails(_chunk);

            for (int x = 0; x < 16; ++x)
            {
                for (int z = 0; z < 16; ++z)
                {
                    int _blockX = _chunk.GetBlockWorldPosX(x);
                    int _blockZ = _chunk.GetBlockWorldPosZ(z);
                    HubCell newHubCell = RWGCore.Instance.GetBiomeCellByWorldPos(_blockX, _blockZ);
                    if( newHubCell != null && currentHubCell != newHubCell )
                    {
                        newHubCell.CalculateChunkDetails(_chunk);
                        currentHubCell = newHubCell;
                    }

                    float adjScale = 0f;
                    BiomeDefinition biomeDefinition = (rwgBiomeProvider as RWGBiomeGenerator).GetBiomeAt(_blockX, _blockZ, out adjScale);
                    if (biomeDefinition != null)
                    {
                        // Columns inside a city hub's bounding box get biome id 12 unless their
                        // own biome id is 7.
                        if(currentHubCell != null && currentHubCell.HubGenerator != null && currentHubCell.HubGenerator.township == HubCell.TownshipType.City && currentHubCell.HubGenerator.BoundingBox.Contains(new UnityEngine.Vector2(_blockX, _blockZ)) && biomeDefinition.m_Id != 7)
                        {
                            _chunk.SetBiomeId(x, z, 12);
                        }
                        else
                        {
                            _chunk.SetBiomeId(x, z, biomeDefinition.m_Id);
                        }
                        // Besides returning the height, this call sets the per-column fields that
                        // every density call below relies on.
                        byte height = GetTerrainHeightAt(_blockX, _blockZ, biomeDefinition, adjScale);
                        _chunk.SetTerrainHeight(x, z, height);
                        _chunk.SetHeight(x, z, height);
                        // Starts one above the surface and masks to a byte. Height 255 wraps to 0,
                        // so after the decrement y is -1 and the column is skipped.
                        int y = height + 1 & 0xFF;
                        // Writes the air-side density just above the surface.
                        fillDensityInBlock(_chunk, x, y, z, BlockValue.Air);
                        y--;
                        if (y < 0)
                        {
                            continue;
                        }
                        // The fill ceiling falls back to the first layer's own fill height when
                        // BaseHeight - 1 is not positive.
                        int fillUpTo = (int) BaseHeight - 1;
                        if (fillUpTo <= 0)
                        {
                            fillUpTo = biomeDefinition.m_Layers[0].m_FillUpTo;
                        }
                        // A column whose top block is at or below the ceiling is filled from there
                        // up to the ceiling with the first layer's block. Terrain-shaped blocks
                        // get density -1 and others get air density, and liquids or terrain blocks
                        // raise the height or terrain height to the ceiling. y itself is not
                        // moved.
                        if (biomeDefinition.m_Layers.Count > 0 && fillUpTo > 0 && y <= fillUpTo)
                        {
                            BlockValue blockValue = biomeDefinition.m_Layers[0].m_Block.m_BlockValue;
                            sbyte b = (!Block.list[blockValue.type].shape.IsTerrain()) ? MarchingCubes.DensityAir : ((sbyte)(-1));
                            for (int i = y; i <= fillUpTo; i++)
                            {
                                BlockValue previousValue = _chunk.SetBlockRaw(x, i, z, blockValue);
                                _chunk.SetDensity(x, i, z, b);
                            }
                            if (Block.list[blockValue.type].blockMaterial.IsLiquid)
                            {
                                _chunk.SetHeight(x, z, (byte) fillUpTo);
                            }
                            if (Block.list[blockValue.type].shape.IsTerrain())
                            {
                                _chunk.SetTerrainHeight(x, z, (byte) fillUpTo);
                            }
                        }
                        // An in-range sub-biome index swaps in that sub-biome's layers; a negative
                        // or out-of-range index keeps the parent biome.
                        int subBiomeIdxAt = rwgBiomeProvider.GetSubBiomeIdxAt(biomeDefinition, _blockX, (int)height, _blockZ, adjScale);
                        if (subBiomeIdxAt >= 0 && subBiomeIdxAt < biomeDefinition.subbiomes.Count)
                        {
                            biomeDefinition = biomeDefinition.subbiomes[subBiomeIdxAt];
                        }
                        // Walks down from the surface, with each layer consuming layerDepth blocks
                        // until y drops below 0.
                        for (int j = 0; j < biomeDefinition.m_Layers.Count && y >= 0; j++)
                        {
                            BiomeLayer biomeLayer = biomeDefinition.m_Layers[j];
                            int layerDepth = biomeLayer.m_Depth;
                            // Depth -1 marks a layer that takes the remaining height. For example,
                            // height 60 with a total layer depth of 20 gives 40.
                            if (layerDepth == -1)
                            {
                                layerDepth = height - biomeDefinition.TotalLayerDepth;
                            }
                            for (int k = 0; k < layerDepth && y >= 0; k++, y--)
                            {
                                // Once y falls below the last layer's depth, j is set so the
                                // loop's j++ lands on the last layer. The break skips y--, so the
                                // last layer starts at this same y.
                                if (j != biomeDefinition.m_Layers.Count - 1 && y < biomeDefinition.m_Layers[biomeDefinition.m_Layers.Count - 1].m_Depth)
                                {
                                    j = biomeDefinition.m_Layers.Count - 2;
                                    break;
                                }
                                BlockValue layerBlock = BlockValue.Air;
                                if (isTerrainAt(x, y, z))
                                {
                                    // Gate for any resource: (noise + 0.7) / 2 must not exceed the
                                    // first tier's maximum probability, which defaults to 0.2 when
                                    // it is about zero.
                                    float resourceNoise = (resourceNoises[0].noise(_blockX*0.05f, y*0.05f, _blockZ*0.05f) + 0.7f) / 2f;
                                    float maxResourceProb = biomeLayer.MaxResourceProb[0];
                                    if (maxResourceProb <= 9.99999974737875E-06)
                                    {
                                        maxResourceProb = 0.2f;
                                    }
                                    if (resourceNoise <= maxResourceProb)
                                    {
                                        // Tiers are tried from the highest index down, and the
                                        // search stops at the first non-air pick. Tier 0 only ever
                                        // yields the first entry of its list.
                                        for (int resourceIdx = biomeLayer.MaxResourceProb.Length - 1; layerBlock.type == 0 && resourceIdx >= 0; resourceIdx--)
                                        {
                                            if (resourceIdx == 0)
                                            {
                                                if (biomeLayer.m_Resources[0].Count >= 1)
                                                {
                                                    int resourceGeneration = (int)biomeLayer.m_Resources[0][0].m_resourceGeneration;
                                                    // An entry qualifies if its generation mode is noise
                                                    // or all, or if the current hub cell has caves.
                                                    if (resourceGeneration == (int)BiomeBlockDecoration.ResourceGeneration.noise || resourceGeneration == (int)BiomeBlockDecoration.ResourceGeneration.all || (currentHubCell != null && currentHubCell.currentCaves.Count > 0))
                                                    {
                                                        layerBlock = biomeLayer.m_Resources[0][0].m_BlockValue;
                                                    }
                                                }

                                                break;
                                            }
                                            // Higher tiers sample their own noise at a finer scale
                                            // and take the first entry whose cumulative
                                            // probability exceeds it. Noise at or below about 1e-5
                                            // picks nothing from that tier.
                                            float noise = (resourceNoises[resourceIdx]).noise(_blockX*0.2f, y*0.2f, _blockZ*0.2f);
                                            if (noise > 9.99999974737875E-06)
                                            {
                                                for (int l = 0; l < biomeLayer.SumResourceProbs[resourceIdx].Count; l++)
                                                {
                                                    if (noise < biomeLayer.SumResourceProbs[resourceIdx][l])
                                                    {
                                                        int resourceGeneration = (int)biomeLayer.m_Resources[resourceIdx][l].m_resourceGeneration;
                                                        if (resourceGeneration == (int)BiomeBlockDecoration.ResourceGeneration.noise || resourceGeneration == (int)BiomeBlockDecoration.ResourceGeneration.all || (currentHubCell != null && currentHubCell.currentCaves.Count > 0))
                                                        {
                                                            layerBlock = biomeLayer.m_Resources[resourceIdx][l].m_BlockValue;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // If no resource was chosen, the layer's own block is used.
                                    if (layerBlock.type == 0)
                                    {
                                        layerBlock = biomeLayer.m_Block.m_BlockValue;
                                    }
                                    BlockValue previousValue = _chunk.SetBlockRaw(x, y, z, layerBlock);
                                }

                                // This runs for every layered cell, terrain or not, so cells above
                                // the surface still get air-side density and caves can replace the
                                // block just set.
                                fillDensityInBlock(_chunk, x, y, z, layerBlock);
                            }
                        }
                    }
                }
            }
        }
    }
}
