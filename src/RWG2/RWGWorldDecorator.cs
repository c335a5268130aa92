/*
 * Decorates one generated chunk after terrain exists. It first samples biome and sub-biome for a
 * 17x17 grid: the chunk's 16x16 columns plus one extra column and row read from the +X, +Z and
 * diagonal neighbours. It then visits each own column that has a biome and runs four steps in
 * order: mark lot columns, lay path surfaces, place cave prefabs, place cave and surface deco
 * blocks. The first two steps lower a column's deco-allowed flag, which the later steps read. Deco
 * blocks with a radius also write flags into neighbour chunks. The two random generators and both
 * grid arrays are per-instance state, reset or refilled at the start of every
 * DecorateChunkOverlapping call.
 */
using System.Collections.Generic;
using RWG2.MathUtils;
using RWG2.PathGenerators;
using RWG2.Rules;
using UnityEngine;
using System;

namespace RWG2
{
    public class RWGWorldDecorator : IWorldDecorator
    {
        /// <summary>
        /// Supplies the biome, blend intensity and sub-biome index for any world X/Z, both for the
        /// grid and for the footprint checks of large decorations.
        /// </summary>
        private IBiomeProvider biomeProvider;

        /// <summary>
        /// May be null, in which case DecorateCavePrefabs does nothing.
        /// </summary>
        private DynamicPrefabDecorator prefabDecorator;

        /// <summary>
        /// Passed to prefab copies, loot placeholder replacement, OnBlockPlaced and POI
        /// decal/top-block picks; reseeded per chunk.
        /// </summary>
        private System.Random random;

        /// <summary>
        /// Used for probability rolls, prefab choice and random rotation; reseeded per chunk
        /// alongside random.
        /// </summary>
        private RNG rng;

        private Dictionary<uint, List<ushort>> decoBlockLists = new Dictionary<uint, List<ushort>>();

        /// <summary>
        /// 289 = 17 * 17, indexed i + j * 17 with i along X and j along Z, so index 16 on either
        /// axis belongs to a neighbour chunk.
        /// </summary>
        private BiomeDefinition[] chunkBiomes = new BiomeDefinition[289];

        /// <summary>
        /// Same 17x17 layout as chunkBiomes; DecorateCaveBlocks reads it at x + z * 17 to pick the
        /// sub-biome for its column.
        /// </summary>
        private int[] subBiomeIndices = new int[289];

        public RWGWorldDecorator(IBiomeProvider _biomeProvider, DynamicPrefabDecorator _prefabDecorator)
        {
            biomeProvider = _biomeProvider;
            prefabDecorator = _prefabDecorator;
        }

        /// <summary>
        /// Entry point; the three extra chunks are the +X, +Z and +X+Z neighbours whose edge
        /// columns are sampled and into which large decorations may spill.
        /// </summary>
        public void DecorateChunkOverlapping(World _world, Chunk _chunk, Chunk cXp1Z, Chunk cXZp1, Chunk cXp1Zp1, int seed)
        {
            Chunk unchangedChunk = _chunk;
            // Both generators are seeded from the chunk's X/Z and the world seed before the
            // neighbour check, so they are replaced even when decoration is then skipped.
            random = Utils.RandomFromSeedOnPos(_chunk.X, _chunk.Z, seed);
            rng = RNG.RandomFromSeedOnPos(_chunk.X, _chunk.Z, seed);
            // Any missing neighbour aborts decoration for the whole chunk, since row/column 16 and
            // radius footprints read from them.
            if (cXp1Z == null || cXZp1 == null || cXp1Zp1 == null)
            {
                Log.Warning("DecorateChunkOverlapping b/c some adjacents were null {0}", _chunk);
                return;
            }
            int blockWorldPosX = _chunk.GetBlockWorldPosX(0);
            int blockWorldPosZ = _chunk.GetBlockWorldPosZ(0);
            // i runs along X and j along Z over 0..16 inclusive, one past the chunk edge.
            for (int i = 0; i < 17; i++)
            {
                for (int j = 0; j < 17; j++)
                {
                    float intensity;
                    BiomeDefinition biomeAt = biomeProvider.GetBiomeAt(blockWorldPosX + i, blockWorldPosZ + j, out intensity);
                    chunkBiomes[i + j * 17] = biomeAt;
                    Chunk sourceChunk = _chunk;
                    // Picks the chunk that owns the sampled column for the height lookup, e.g.
                    // (16,3) reads cXp1Z, (5,16) reads cXZp1 and (16,16) reads cXp1Zp1.
                    if (j >= 16 || i >= 16)
                    {
                        if (i >= 16 && j < 16)
                        {
                            sourceChunk = cXp1Z;
                        }
                        else if (i < 16 && j >= 16)
                        {
                            sourceChunk = cXZp1;
                        }
                        else
                        {
                            sourceChunk = cXp1Zp1;
                        }
                    }

                    // The sub-biome depends on biome, world X/Z, terrain height at that column and
                    // the blend intensity returned with the biome.
                    int subBiomeIdxAt = biomeProvider.GetSubBiomeIdxAt(biomeAt, blockWorldPosX + i, sourceChunk.GetTerrainHeight(World.toBlockXZ(i), World.toBlockXZ(j)), blockWorldPosZ + j, intensity);
                    subBiomeIndices[i + j * 17] = subBiomeIdxAt;
                }
            }

            // Only the 16x16 own columns are decorated; the extra row and column exist only for
            // lookups.
            for (int k = 0; k < 16; k++)
            {
                for (int l = 0; l < 16; l++)
                {
                    HubCell cell = RWGCore.Instance.GetBiomeCellByWorldPos(blockWorldPosX + k, blockWorldPosZ + l);
                    BiomeDefinition biomeDefinition = chunkBiomes[k + l * 17];
                    // Columns without a biome skip all four steps, including lot and path marking.
                    if (biomeDefinition == null)
                    {
                        continue;
                    }

                    // Order matters: lot and path marking set deco-allowed flags that the cave
                    // steps check afterwards in the same column.
                    MarkLotBlocks(_world, _chunk, blockWorldPosX, blockWorldPosZ, k, l, cell);
                    DecoratePaths(_world, _chunk, cXp1Z, cXZp1, cXp1Zp1, blockWorldPosX, blockWorldPosZ, k, l, cell);
                    DecorateCavePrefabs(_world, _chunk, cXp1Z, cXZp1, cXp1Zp1, unchangedChunk, blockWorldPosX, blockWorldPosZ, k, l, biomeDefinition, cell);
                    DecorateCaveBlocks(_world, _chunk, cXp1Z, cXZp1, cXp1Zp1, blockWorldPosX, blockWorldPosZ, k, l, biomeDefinition, cell);
                }
            }
        }

        /// <summary>
        /// Places one randomly chosen cave prefab at each eligible cave height of a column, but
        /// only on columns lying on a 4-block world grid.
        /// </summary>
        private void DecorateCavePrefabs(World _world, Chunk _chunk, Chunk cXp1Z, Chunk cXZp1, Chunk cXp1Zp1, Chunk _chunkNothingChanged, int worldX, int worldZ, int x, int z, BiomeDefinition biome, HubCell cell)
        {
            if (prefabDecorator == null)
            {
                return;
            }

            EnumDecoAllowed decoAllowedAt = _chunk.GetDecoAllowedAt(x, z);
            // Any flag other than Everything, such as one set by MarkLotBlocks or DecoratePaths,
            // blocks cave prefabs here.
            if (decoAllowedAt != EnumDecoAllowed.Everything)
            {
                return;
            }

            int blockWorldPosX = _chunk.GetBlockWorldPosX(x);
            int blockWorldPosZ = _chunk.GetBlockWorldPosZ(z);
            List<CaveAbstract> cavesTopDown = cell.GetCavesTopDown(new Vector2(blockWorldPosX, blockWorldPosZ), true);
            bool hasCaves = cavesTopDown.Count > 0;
            // Both world coordinates must be multiples of 4, e.g. (8, 12) qualifies while (9, 12)
            // does not, so at most one column in each 4x4 world square is tried.
            if (hasCaves && blockWorldPosX % 4 == 0 && blockWorldPosZ % 4 == 0)
            {
                // Prefabs come from biome definition index 13, the same id DecorateCaveBlocks
                // pushes for cave floor spots.
                BiomeDefinition caveBiome = RWGCore.Instance.BiomeDefinitions[13];
                // One prefab is chosen per qualifying column and reused for all its heights; an
                // empty list yields null and nothing is placed.
                BiomePrefabDecoration prefabDecoration = (caveBiome.m_DecoPrefabs.Count <= 0) ? null : caveBiome.m_DecoPrefabs[rng.NextInt(0, caveBiome.m_DecoPrefabs.Count - 1)];
                List<int> caveDecoPositions = cell.GetCaveDecoPositions(worldX, worldZ, cavesTopDown);
                if (prefabDecoration != null)
                {
                    for (int i = 0; i < caveDecoPositions.Count; i++)
                    {
                        int y = caveDecoPositions[i];
                        // Heights below 2 or above 254 are skipped, which keeps the y - 1 and y +
                        // 1 reads within 1..255.
                        if (y < 2 || y > 254)
                        {
                            continue;
                        }

                        if (!_chunkNothingChanged.GetBlock(x, y, z).Equals(BlockValue.Air))
                        {
                            continue;
                        }

                        // One probability roll per eligible height, so a column can receive the
                        // prefab at several heights.
                        if (!(rng.NextDouble() < prefabDecoration.m_Prob))
                        {
                            continue;
                        }

                        BlockValue blockAbove = _chunkNothingChanged.GetBlock(x, y + 1, z);
                        BlockValue blockBelow = _chunkNothingChanged.GetBlock(x, y - 1, z);
                        // A floor spot: air at y and y + 1, something solid below that is not the
                        // lootOnStickBridge block.
                        if (blockAbove.Equals(BlockValue.Air) && !blockBelow.Equals(BlockValue.Air) && !blockBelow.Equals(Block.GetBlockValue("lootOnStickBridge")))
                        {
                            Prefab prefab = prefabDecorator.GetPrefab(prefabDecoration.m_sPrefabName);
                            prefab.CopyBlocksIntoChunk(_world, _chunk, new Vector3i(blockWorldPosX, y, blockWorldPosZ), random, _bOverwriteExistingBlocks: true);
                            // A prefab with a spawner trigger also gets a cave-flagged entity
                            // spawner one block above its origin, registered on this chunk.
                            if (prefab.StaticSpawnerTrigger > 0)
                            {
                                EntitySpawner entitySpawner = new EntitySpawner(prefab.StaticSpawnerClass, new Vector3i(blockWorldPosX, y + 1, blockWorldPosZ), prefab.StaticSpawnerSize, prefab.StaticSpawnerTrigger);
                                entitySpawner.bCaveSpawn = true;
                                _chunk.GetEntitySpawners().Add(entitySpawner);
                                prefab.StaticSpawnerCreated = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In cave columns, collects candidate heights with a biome id each, then for every
        /// candidate places at most one deco block from that biome's list. Columns without caves
        /// return before any surface decoration is done here.
        /// </summary>
        private void DecorateCaveBlocks(World _world, Chunk _chunk, Chunk cXp1Z, Chunk cXZp1, Chunk cXp1Zp1, int worldX, int worldZ, int x, int z, BiomeDefinition biome, HubCell cell)
        {
            Chunk chunk = _chunk;
            int height = chunk.GetTerrainHeight(x, z);
            List<int> decoHeights = new List<int>();
            List<byte> decoBiomeIds = new List<byte>();
            List<CaveAbstract> cavesTopDown = cell.GetCavesTopDown(new Vector2(worldX + x, worldZ + z), true);
            bool hasCaves = cavesTopDown.Count > 0;
            int y;
            if (hasCaves)
            {
                // Scans from y = 1 up to and including the terrain height; only air cells become
                // candidates.
                for (y = 1; y < height + 1; y++)
                {
                    BlockValue block = chunk.GetBlock(x, y, z);
                    if (block.Equals(BlockValue.Air))
                    {
                        BlockValue blockAbove = chunk.GetBlock(x, y + 1, z);
                        BlockValue blockBelow = chunk.GetBlock(x, y - 1, z);
                        int newHeight = height;
                        if (cell != null)
                        {
                            // Below the terrain height a cell is either a cave floor, a cave
                            // ceiling, or skipped.
                            if (y < height)
                            {
                                // Floor: air above, solid non-bridge block below; tagged with
                                // biome id 13.
                                if (y < height && blockAbove.Equals(BlockValue.Air) && !blockBelow.Equals(BlockValue.Air) && !blockBelow.Equals(Block.GetBlockValue("lootOnStickBridge")))
                                {
                                    decoHeights.Add(y);
                                    decoBiomeIds.Add(13);
                                    continue;
                                }

                                // Ceiling: air below, solid above; tagged with biome id 14.
                                if (y < height && blockBelow.Equals(BlockValue.Air) && !blockAbove.Equals(BlockValue.Air))
                                {
                                    decoHeights.Add(y);
                                    decoBiomeIds.Add(14);
                                    newHeight = y;
                                    continue;
                                }

                                continue;
                            }

                            // At the terrain height the column's own biome is used, provided the
                            // block below is neither air nor the bridge block.
                            if (y == height && newHeight == height)
                            {
                                BlockValue groundBlock = _chunk.GetBlock(x, y - 1, z);
                                if (groundBlock.type != BlockValue.Air.type && groundBlock.type != Block.GetBlockValue("lootOnStickBridge").type)
                                {
                                    decoHeights.Add(y);
                                    decoBiomeIds.Add(biome.m_Id);
                                }
                            }
                        }
                        else if (y == height && newHeight == height)
                        {
                            BlockValue groundBlock = _chunk.GetBlock(x, y - 1, z);
                            if (groundBlock.type != BlockValue.Air.type && groundBlock.type != Block.GetBlockValue("lootOnStickBridge").type)
                            {
                                decoHeights.Add(y);
                                decoBiomeIds.Add(biome.m_Id);
                                // Only in this branch is the density of the ground cell set to
                                // -128 as well.
                                _chunk.SetDensity(x, y - 1, z, -128);
                            }
                        }

                        if (y > height && newHeight != height)
                        {
                            _chunk.SetHeight(x, z, (byte)newHeight);
                        }
                    }
                }
            }
            else
            {
                return;
            }

            // Second pass: each candidate height is decorated independently, using the biome id
            // stored with it.
            for (int i = 0; i < decoHeights.Count; i++)
            {
                height = decoHeights[i];
                biome = RWGCore.Instance.BiomeDefinitions[decoBiomeIds[i]];
                // Candidates at 255 or above are skipped so the placed block stays in the column.
                if (height >= 255)
                {
                    continue;
                }

                BlockValue blockAtHeight = chunk.GetBlock(x, height, z);
                if (!blockAtHeight.Equals(BlockValue.Air))
                {
                    continue;
                }

                // The flag is per column, so it is the same for every height here unless an
                // earlier placement with a radius changed it; only Everything, NoBigOnlySmall and
                // OnlySloped continue.
                EnumDecoAllowed decoAllowedAt = chunk.GetDecoAllowedAt(x, z);
                switch (decoAllowedAt)
                {
                    default:
                        continue;
                    case EnumDecoAllowed.Everything:
                    case EnumDecoAllowed.NoBigOnlySmall:
                    case EnumDecoAllowed.OnlySloped:
                        break;
                }

                if (biome == null)
                {
                    continue;
                }

                // The sub-biome index from the first grid pass replaces the biome only when it is
                // a valid index; -1 or an out-of-range value keeps the parent biome.
                int subBiomeIdx = subBiomeIndices[x + z * 17];
                if (subBiomeIdx > -1 && subBiomeIdx < biome.subbiomes.Count)
                {
                    biome = biome.subbiomes[subBiomeIdx];
                }

                int blockWorldX = chunk.GetBlockWorldPosX(x);
                int blockWorldZ = chunk.GetBlockWorldPosZ(z);
                // Deco blocks are tried in list order; the first one passing every check and its
                // roll is placed and ends the search for this height.
                for (int j = 0; j < biome.m_DecoBlocks.Count; j++)
                {
                    BlockValue decoBlockValue = biome.m_DecoBlocks[j].m_BlockValue;
                    Block decoBlock = Block.list[decoBlockValue.type];
                    // On OnlySloped columns only blocks flagged CanDecorateOnSlopes are allowed.
                    if (decoAllowedAt == EnumDecoAllowed.OnlySloped && !decoBlock.CanDecorateOnSlopes)
                    {
                        continue;
                    }

                    // Plant-material decorations need a block below with non-zero fertility.
                    if (decoBlock.blockMaterial.IsPlant && Block.list[chunk.GetBlock(x, height - 1, z).type].blockMaterial.FertileLevel == 0)
                    {
                        continue;
                    }

                    // Each tried entry consumes one rng roll against its m_Prob.
                    if (!(rng.NextDouble() < biome.m_DecoBlocks[j].m_Prob))
                    {
                        continue;
                    }

                    int bigDecorationRadius = decoBlock.BigDecorationRadius;
                    int smallDecorationRadius = decoBlock.SmallDecorationRadius;
                    // The footprint half-width is the larger of the big and small radii.
                    int radius = Utils.FastMax(bigDecorationRadius, smallDecorationRadius);
                    if (radius > 0)
                    {
                        // The footprint is a square of side 2 * radius + 1 centred at (x + radius,
                        // z + radius); the centre must stay in this chunk, e.g. x = 12 with radius
                        // 3 gives centre 15 and spans columns 12..18, reaching three columns into
                        // cXp1Z.
                        if (x + radius >= 16 || z + radius >= 16)
                        {
                            continue;
                        }

                        bool fits = true;
                        for (int dx = -radius; fits && dx <= radius; dx++)
                        {
                            for (int dz = -radius; fits && dz <= radius; dz++)
                            {
                                // Local coordinates of 16 or more are mapped into the owning
                                // neighbour by subtracting 16, e.g. x = 13, radius 2, dx = 2 gives
                                // 17, column 1 of cXp1Z.
                                int localX = x + radius + dx;
                                int localZ = z + radius + dz;
                                Chunk neighbourChunk = null;
                                if (localX < 16 && localZ < 16)
                                {
                                    neighbourChunk = _chunk;
                                }
                                else if (localX >= 16 && localZ < 16)
                                {
                                    neighbourChunk = cXp1Z;
                                    localX -= 16;
                                }
                                else if (localX < 16 && localZ >= 16)
                                {
                                    neighbourChunk = cXZp1;
                                    localZ -= 16;
                                }
                                else
                                {
                                    neighbourChunk = cXp1Zp1;
                                    localX -= 16;
                                    localZ -= 16;
                                }

                                EnumDecoAllowed neighbourDecoAllowed = neighbourChunk.GetDecoAllowedAt(localX, localZ);
                                // Cells within the small radius also accept TooSteep; cells only
                                // within the big radius accept Everything, OnlySloped or
                                // NoBigOnlySmall.
                                if (dx >= -smallDecorationRadius && dx <= smallDecorationRadius && dz >= -smallDecorationRadius && dz <= smallDecorationRadius)
                                {
                                    if (neighbourDecoAllowed != EnumDecoAllowed.Everything && neighbourDecoAllowed != EnumDecoAllowed.OnlySloped && neighbourDecoAllowed != EnumDecoAllowed.TooSteep && neighbourDecoAllowed != EnumDecoAllowed.NoBigOnlySmall)
                                    {
                                        fits = false;
                                        break;
                                    }
                                }
                                else if (neighbourDecoAllowed != EnumDecoAllowed.Everything && neighbourDecoAllowed != EnumDecoAllowed.OnlySloped && neighbourDecoAllowed != EnumDecoAllowed.NoBigOnlySmall)
                                {
                                    fits = false;
                                    break;
                                }

                                int neighbourWorldX = blockWorldX + radius + dx;
                                int neighbourWorldZ = blockWorldZ + radius + dz;
                                float intensity;
                                BiomeDefinition neighbourBiome = biomeProvider.GetBiomeAt(neighbourWorldX, neighbourWorldZ, out intensity);
                                int neighbourSubBiomeIdx = biomeProvider.GetSubBiomeIdxAt(neighbourBiome, neighbourWorldX, neighbourChunk.GetTerrainHeight(localX, localZ), neighbourWorldZ, intensity);
                                // Every footprint cell must resolve to the same sub-biome index as
                                // this column, recomputed through the biome provider with the
                                // owning chunk's height.
                                if (neighbourSubBiomeIdx != subBiomeIdx)
                                {
                                    fits = false;
                                    break;
                                }
                            }
                        }

                        if (!fits)
                        {
                            continue;
                        }
                    }

                    // Loot placeholders are resolved here; an air result stops trying further deco
                    // entries for this height.
                    BlockValue placedValue = LootContainer.lootPlaceholderMap.Replace(decoBlockValue, random);
                    if (placedValue.Equals(BlockValue.Air))
                    {
                        break;
                    }

                    Vector3i position = new Vector3i(x, height, z);
                    if (biome.m_DecoBlocks[j].randomRotateMax > 0)
                    {
                        // Rotation is the roll times randomRotateMax plus 0.5, truncated, e.g. max
                        // 3 and roll 0.8 give 2.9, stored as 2.
                        placedValue.rotation = (byte)(rng.NextDouble() * biome.m_DecoBlocks[j].randomRotateMax + 0.5);
                    }

                    if (radius == 0)
                    {
                        position = new Vector3i(x, height, z);
                    }
                    else
                    {
                        // A block with a radius is placed at the footprint centre instead of at x,
                        // z, and chunk is switched to the chunk owning that centre.
                        Chunk targetChunk = null;
                        int localX = x + radius;
                        int localZ = z + radius;
                        if (localX < 16 && localZ < 16)
                        {
                            targetChunk = _chunk;
                        }
                        else if (localX >= 16 && localZ < 16)
                        {
                            targetChunk = cXp1Z;
                        }
                        else if (localX < 16 && localZ >= 16)
                        {
                            targetChunk = cXZp1;
                        }
                        else
                        {
                            targetChunk = cXp1Zp1;
                        }

                        chunk = targetChunk;
                        position = World.toBlock(blockWorldX + radius, height, blockWorldZ + radius);
                        position.y = height;
                        // The small radius is recomputed from the block actually placed, which may
                        // differ after placeholder replacement.
                        smallDecorationRadius = Block.list[placedValue.type].SmallDecorationRadius;
                        // Marks the whole footprint in its owning chunks: the small-radius square
                        // becomes NoBigNoSmall and the rest NoBigOnlySmall, e.g. radius 2 with
                        // small radius 1 gives a 3x3 core and a 16-cell ring.
                        for (int dx = -radius; dx <= radius; dx++)
                        {
                            for (int dz = -radius; dz <= radius; dz++)
                            {
                                targetChunk = null;
                                localX = x + radius + dx;
                                localZ = z + radius + dz;
                                if (localX < 16 && localZ < 16)
                                {
                                    targetChunk = _chunk;
                                }
                                else if (localX >= 16 && localZ < 16)
                                {
                                    targetChunk = cXp1Z;
                                }
                                else if (localX < 16 && localZ >= 16)
                                {
                                    targetChunk = cXZp1;
                                }
                                else
                                {
                                    targetChunk = cXp1Zp1;
                                }

                                if (dx >= -smallDecorationRadius && dx <= smallDecorationRadius && dz >= -smallDecorationRadius && dz <= smallDecorationRadius)
                                {
                                    targetChunk.SetDecoAllowedAt(World.toBlockXZ(blockWorldX + radius + dx), World.toBlockXZ(blockWorldZ + radius + dz), EnumDecoAllowed.NoBigNoSmall);
                                }
                                else
                                {
                                    targetChunk.SetDecoAllowedAt(World.toBlockXZ(blockWorldX + radius + dx), World.toBlockXZ(blockWorldZ + radius + dz), EnumDecoAllowed.NoBigOnlySmall);
                                }
                            }
                        }
                    }

                    // OnBlockPlaced is skipped when the height equals the terrain generator's
                    // BaseHeight.
                    if (position.y != RWGRules.Instance.CurrentTerrainGenerator.BaseHeight)
                    {
                        placedValue = Block.list[placedValue.type].OnBlockPlaced(_world, 0, position, placedValue, random);
                    }

                    chunk.SetBlock(_world, position.x, position.y, position.z, placedValue);
                    Block placedBlock = Block.list[placedValue.type];
                    // Unless the shape or block opts out, terrain below the placed block is
                    // snapped up to it.
                    if (!placedBlock.shape.IsOmitTerrainSnappingUp && !placedBlock.IsTerrainDecoration)
                    {
                        _world.ChunkCache.SnapTerrainToPositionAroundLocal(chunk.ToWorldPos(position) - Vector3i.up);
                    }

                    // At most one deco block is placed per candidate height.
                    break;
                }
            }
        }

        /// <summary>
        /// Columns where the hub cell's lot reports a non-air block are limited to small
        /// decorations; a null cell leaves the column unchanged.
        /// </summary>
        private void MarkLotBlocks(World _world, Chunk _chunk, int worldX, int worldZ, int x, int z, HubCell cell)
        {
            if (cell == null)
            {
                return;
            }

            if (!cell.GetBlockValueOnLot(new Vector2(worldX + x, worldZ + z), out _).Equals(BlockValue.Air))
            {
                _chunk.SetDecoAllowedAt(x, z, EnumDecoAllowed.NoBigOnlySmall);
            }
        }

        /// <summary>
        /// Lays path material on columns inside a path and restricts decorations near one.
        /// pathInfo.distance is compared with RadiusSqr, so it is a squared distance.
        /// </summary>
        private void DecoratePaths(World _world, Chunk _chunk, Chunk cXp1Z, Chunk cXZp1, Chunk cXp1Zp1, int worldX, int worldZ, int x, int z, HubCell cell)
        {
            Chunk chunk = _chunk;
            if (cell == null)
            {
                return;
            }

            HubCell.PathInfo pathInfo = cell.GetPathInfoFromPoint(new Vector2(worldX + x, worldZ + z), false);
            if (!pathInfo.HasData)
            {
                return;
            }

            // Outside the path, squared distances up to RadiusSqr + 1024 allow only small
            // decorations, e.g. radius 4 gives 16 + 1024 = 1040, so a column 20 blocks away (400)
            // is restricted.
            if (!(pathInfo.distance <= pathInfo.path.RadiusSqr))
            {
                if (pathInfo.distance <= pathInfo.path.RadiusSqr + 32f * 32f)
                {
                    _chunk.SetDecoAllowedAt(x, z, EnumDecoAllowed.NoBigOnlySmall);
                }

                return;
            }

            byte terrainHeight = _chunk.GetTerrainHeight(x, z);
            byte aboveHeight = (byte)(terrainHeight + 1);
            // The entry looked up by this key is a shared object whose block value and name are
            // overwritten below for every path column.
            PoiMapElement poiForColor = _world.Biomes.getPoiForColor(Convert.ToUInt32("FFFC87", 16));
            // Highway edge: within 1.5 blocks of the path radius, e.g. radius 6 and squared
            // distance 25 give 6 - 5 = 1, and not on the path's first or last point.
            if (pathInfo.path.Radius - Mathf.Sqrt(pathInfo.distance) <= 1.5f && pathInfo.path.GetType().Equals(typeof(PathHighway)) && (pathInfo.pathPointBIndex != pathInfo.path.Points.Count - 1 || !pathInfo.pointIsOnPointB) && (pathInfo.pathPointAIndex != 0 || !pathInfo.pointIsOnPointA))
            {
                // The block one above the terrain is set only where density there is negative.
                if (_chunk.GetDensity(x, aboveHeight, z) < 0)
                {
                    _chunk.SetBlock(_world, x, aboveHeight, z, Block.GetBlockValue("terrStreetLightBridge"));
                }

                poiForColor.m_BlockValue = Block.GetBlockValue("terrStreetLightBridge");
                poiForColor.m_sBlockName = Block.list[Block.GetBlockValue("terrStreetLightBridge").type].GetBlockName();
            }
            else
            {
                if (_chunk.GetDensity(x, aboveHeight, z) < 0)
                {
                    _chunk.SetBlock(_world, x, aboveHeight, z, pathInfo.path.PathMaterial);
                }

                poiForColor.m_BlockValue = pathInfo.path.PathMaterial;
                poiForColor.m_sBlockName = Block.list[pathInfo.path.PathMaterial.type].GetBlockName();
            }

            // Country roads switch to a different entry, so the block values just written are not
            // used for their surface.
            if (pathInfo.path.Type.Equals(PathType.CountryRoad))
            {
                poiForColor = _world.Biomes.getPoiForColor(Convert.ToUInt32("FFFC46", 16));
            }

            if (poiForColor == null)
            {
                return;
            }

            int surfaceHeight = terrainHeight;
            if (surfaceHeight < 0)
            {
                surfaceHeight = chunk.GetTerrainHeight(x, z);
            }

            // An entry with an air block places nothing and leaves the column's deco flag
            // unchanged.
            if (!poiForColor.m_BlockValue.Equals(BlockValue.Air))
            {
                BlockValue surfaceBlock = poiForColor.m_BlockValue;
                PoiMapDecal randomDecal = poiForColor.GetRandomDecal(random);
                // A decal is added only on nearly flat ground (normal y above 0.98) and when the
                // block on the decal's face side is air (type 0).
                if (randomDecal != null && _chunk.GetTerrainNormal(x, z).y > 0.98f && _world.GetBlock(new Vector3i(worldX + x, surfaceHeight, worldZ + z) + new Vector3i(Utils.BlockFaceToVector(randomDecal.face))).type == 0)
                {
                    surfaceBlock.hasdecal = true;
                    surfaceBlock.decalface = randomDecal.face;
                    surfaceBlock.decaltex = (byte)randomDecal.textureIndex;
                }

                chunk.SetBlockRaw(x, surfaceHeight, z, surfaceBlock);
                // Non-terrain surface blocks get air density so they are not meshed as terrain.
                if (!Block.list[surfaceBlock.type].shape.IsTerrain())
                {
                    chunk.SetDensity(x, surfaceHeight, z, MarchingCubes.DensityAir);
                }

                PoiMapBlock randomBlockOnTop = poiForColor.GetRandomBlockOnTop(random);
                // A top block with offset 0 also needs air directly above the surface.
                if (randomBlockOnTop != null && (randomBlockOnTop.offset != 0 || _world.GetBlock(new Vector3i(worldX + x, surfaceHeight + 1, worldZ + z)).type == 0))
                {
                    Block topBlock = Block.list[randomBlockOnTop.blockValue.type];
                    bool fits = true;
                    int bigDecorationRadius = topBlock.BigDecorationRadius;
                    int smallDecorationRadius = topBlock.SmallDecorationRadius;
                    int radius = Utils.FastMax(bigDecorationRadius, smallDecorationRadius);
                    // Same footprint test as in DecorateCaveBlocks, without the sub-biome check;
                    // an out-of-chunk centre clears fits instead of skipping early.
                    if (radius > 0)
                    {
                        if (x + radius >= 16 || z + radius >= 16)
                        {
                            fits = false;
                        }

                        Chunk neighbourChunk = null;
                        for (int i = -radius; fits && i <= radius; i++)
                        {
                            for (int j = -radius; fits && j <= radius; j++)
                            {
                                int localX = x + radius + i;
                                int localZ = z + radius + j;
                                neighbourChunk = null;
                                if (localX < 16 && localZ < 16)
                                {
                                    neighbourChunk = _chunk;
                                }
                                else if (localX >= 16 && localZ < 16)
                                {
                                    neighbourChunk = cXp1Z;
                                    localX -= 16;
                                }
                                else if (localX < 16 && localZ >= 16)
                                {
                                    neighbourChunk = cXZp1;
                                    localZ -= 16;
                                }
                                else
                                {
                                    neighbourChunk = cXp1Zp1;
                                    localX -= 16;
                                    localZ -= 16;
                                }

                                EnumDecoAllowed decoAllowedAt = neighbourChunk.GetDecoAllowedAt(localX, localZ);
                                if (i >= -smallDecorationRadius && i <= smallDecorationRadius && j >= -smallDecorationRadius && j <= smallDecorationRadius)
                                {
                                    if (decoAllowedAt != EnumDecoAllowed.Everything && decoAllowedAt != EnumDecoAllowed.OnlySloped && decoAllowedAt != EnumDecoAllowed.TooSteep && decoAllowedAt != EnumDecoAllowed.NoBigOnlySmall)
                                    {
                                        fits = false;
                                        break;
                                    }
                                }
                                else if (decoAllowedAt != EnumDecoAllowed.Everything && decoAllowedAt != EnumDecoAllowed.OnlySloped && decoAllowedAt != EnumDecoAllowed.NoBigOnlySmall)
                                {
                                    fits = false;
                                    break;
                                }
                            }
                        }
                    }

                    BlockValue blockValue;
                    // In editor mode loot placeholders are kept as they are.
                    if (!_world.bEditorMode)
                    {
                        blockValue = LootContainer.lootPlaceholderMap.Replace(randomBlockOnTop.blockValue, random);
                    }
                    else
                    {
                        blockValue = randomBlockOnTop.blockValue;
                    }

                    if (fits)
                    {
                        // An unreplaced block is written raw at its offset height; a replaced one
                        // goes through SetBlock at one above the surface, ignoring the offset.
                        if (blockValue.Equals(randomBlockOnTop.blockValue))
                        {
                            chunk.SetBlockRaw(x, surfaceHeight + 1 + randomBlockOnTop.offset, z, blockValue);
                        }
                        else
                        {
                            chunk.SetBlock(_world, x, surfaceHeight + 1, z, blockValue);
                        }
                    }
                }

                // Any column that received a path surface is closed to all later decorations.
                chunk.SetDecoAllowedAt(x, z, EnumDecoAllowed.NoBigNoSmall);
            }
        }
    }
}
