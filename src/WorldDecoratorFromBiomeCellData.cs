/*
 * Decorates one chunk once the chunks at +X, +Z and +X+Z exist, so that work near the far edges
 * can read and write their columns. A 17x17 grid of biome and sub-biome indices is cached first,
 * covering the chunk plus one extra row and column from those neighbors. Each column then runs
 * four steps in a fixed order. Lots and paths mark the per-column deco-allowed state. Prefab and
 * block decoration read that state and mark it again, so every column sees the marks left by the
 * columns processed before it. All random draws share one generator seeded from the chunk
 * position, so the number and order of draws decides every later result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RWG2;
using RWG2.PathGenerators;

public class WorldDecoratorFromBiomeCellData : IWorldDecorator
{
	private IBiomeProvider biomeProvider;

	private DynamicPrefabDecorator prefabDecorator;

	private Dictionary<uint, List<ushort>> cacheVoronoiPolys = new Dictionary<uint, List<ushort>>();

	/// <summary>
	/// Reseeded at the start of every DecorateChunkOverlapping call and shared by all helpers, so
	/// any added or removed draw shifts the outcome for every column after it.
	/// </summary>
	private System.Random cRand;

	/// <summary>
	/// Biome per column of the 17x17 grid, indexed x + z * 17; for example, local (16, 0) is index
	/// 16 and comes from the +X neighbor.
	/// </summary>
	private BiomeDefinition[] chunkBD = new BiomeDefinition[289];

	/// <summary>
	/// Sub-biome index per column, laid out the same way as chunkBD; a value of -1 or below means
	/// the parent biome is used as is.
	/// </summary>
	private int[] chunkSD = new int[289];

	public WorldDecoratorFromBiomeCellData(IBiomeProvider _biomeProvider, DynamicPrefabDecorator _prefabDecorator)
	{
		biomeProvider = _biomeProvider;
		prefabDecorator = _prefabDecorator;
	}

	public void DecorateChunkOverlapping(World _world, Chunk _chunk, Chunk cXp1Z, Chunk cXZp1, Chunk cXp1Zp1, int seed)
	{
		Chunk chunk = _chunk;
		// Seeded before the neighbor check, so even a chunk that returns early has reset the
		// shared generator.
		cRand = Utils.RandomFromSeedOnPos(_chunk.X, _chunk.Z, seed);
		if (cXp1Z == null || cXZp1 == null || cXp1Zp1 == null)
		{
			Log.Warning("Decoration needed neighbors: " + _chunk);
			return;
		}
		int blockWorldPosX = _chunk.GetBlockWorldPosX(0);
		int blockWorldPosZ = _chunk.GetBlockWorldPosZ(0);
		// Fills both caches for 0..16 in X and Z; the index 16 row and column lie in the neighbors
		// and are needed by lookups that reach one block past the chunk edge.
		for (int i = 0; i < 16 + 1; i++)
		{
			for (int j = 0; j < 16 + 1; j++)
			{
				float subBiomeFactor;
				BiomeDefinition biomeAt = biomeProvider.GetBiomeAt(blockWorldPosX + i, blockWorldPosZ + j, out subBiomeFactor);
				chunkBD[i + j * (16 + 1)] = biomeAt;
				// Terrain height for a column with i or j equal to 16 has to come from whichever
				// neighbor owns it, because this chunk has no data there.
				Chunk neighborChunk = _chunk;
				if (i < 16 && j < 16)
				{
					neighborChunk = _chunk;
				}
				else if (i >= 16 && j < 16)
				{
					neighborChunk = cXp1Z;
				}
				else if (i < 16 && j >= 16)
				{
					neighborChunk = cXZp1;
				}
				else
				{
					neighborChunk = cXp1Zp1;
				}
				int subBiomeIdxAt = biomeProvider.GetSubBiomeIdxAt(biomeAt, blockWorldPosX + i, neighborChunk.GetTerrainHeight(World.toBlockXZ(i), World.toBlockXZ(j)), blockWorldPosZ + j, subBiomeFactor);
				chunkSD[i + j * (16 + 1)] = subBiomeIdxAt;
			}
		}
		MicroStopwatch microStopwatch = new MicroStopwatch(_bStart: true);
		// Only the 16x16 own columns are decorated; lots and paths run before prefabs and blocks
		// because those two later steps reject columns that the first two marked.
		for (int k = 0; k < 16; k++)
		{
			for (int l = 0; l < 16; l++)
			{
				HubCell biomeCellByWorldPos = RandomWorldGenerator.Instance.GetBiomeCellByWorldPos(_world.Seed, blockWorldPosX + k, blockWorldPosZ + l, true);
				BiomeDefinition biomeDefinition = chunkBD[k + l * (16 + 1)];
				// A column with no biome gets no lot, path, prefab or block work at all.
				if (biomeDefinition != null)
				{
					PlaceLots(_world, _chunk, blockWorldPosX, blockWorldPosZ, k, l, biomeCellByWorldPos);
					PlacePaths(_world, _chunk, cXp1Z, cXZp1, cXp1Zp1, blockWorldPosX, blockWorldPosZ, k, l, biomeCellByWorldPos);
					DecorateWithPrefabs(_world, _chunk, cXp1Z, cXZp1, cXp1Zp1, chunk, blockWorldPosX, blockWorldPosZ, k, l, biomeDefinition, biomeCellByWorldPos);
					PlaceBlocks(_world, _chunk, cXp1Z, cXZp1, cXp1Zp1, blockWorldPosX, blockWorldPosZ, k, l, biomeDefinition, biomeCellByWorldPos);
				}
			}
		}
	}

	private void DecorateWithPrefabs(World w, Chunk _chunk, Chunk cXp1Z, Chunk cXZp1, Chunk cXp1Zp1, Chunk curChunk, int startX, int startZ, int cx, int cz, BiomeDefinition biomeDef, HubCell biomeCellData)
	{
		if (prefabDecorator == null)
		{
			return;
		}
		// Any deco-allowed state other than the enum's zero value stops both the cave props and
		// the surface prefab for this column.
		EnumDecoAllowed decoAllowedAt = _chunk.GetDecoAllowedAt(cx, cz);
		if (decoAllowedAt != EnumDecoAllowed.Everything)
		{
			return;
		}
		int blockWorldPosX = _chunk.GetBlockWorldPosX(cx);
		int blockWorldPosZ = _chunk.GetBlockWorldPosZ(cz);
		int height = _chunk.GetTerrainHeight(cx, cz) + 1;
		List<CaveAbstract> cavesTopDown = biomeCellData.GetCavesTopDown(new Vector2(blockWorldPosX, blockWorldPosZ), true);
		bool hasCaves = cavesTopDown.Count > 0;
		// Cave props are only tried on columns whose world X and Z are both multiples of 4; -8 % 4
		// is 0 in C#, so negative coordinates follow the same grid.
		if (hasCaves && blockWorldPosX % 4 == 0 && blockWorldPosZ % 4 == 0)
		{
			// Cave props always use the deco prefab list of biome definition 13, whatever the
			// surface biome is.
			BiomeDefinition biomeDefinition = RandomWorldGenerator.Instance.BiomeDefinitions[13];
			BiomePrefabDecoration biomePrefabDecoration = ((biomeDefinition.m_DecoPrefabs.Count <= 0) ? null : biomeDefinition.m_DecoPrefabs[cRand.Next(biomeDefinition.m_DecoPrefabs.Count)]);
			List<int> caveDecoPositions = biomeCellData.GetCaveDecoPositions(startX, startZ, cavesTopDown);
			if (biomePrefabDecoration != null)
			{
				for (int i = 0; i < caveDecoPositions.Count; i++)
				{
					int caveY = caveDecoPositions[i];
					// Keeps caveY - 1 and caveY + 1 inside the height range that the neighbor
					// reads below use.
					if (caveY < 2 || caveY > 254)
					{
						continue;
					}
					// The random draw only happens when the cell is air, so solid cells do not
					// consume values from cRand.
					if (_chunk.GetBlock(cx, caveY, cz).Equals(BlockValue.Air) && cRand.NextDouble() < (double)biomePrefabDecoration.m_Prob)
					{
						BlockValue blockAbove = _chunk.GetBlock(cx, caveY + 1, cz);
						BlockValue blockBelow = _chunk.GetBlock(cx, caveY - 1, cz);
						// A prop needs a two-high air gap with a floor that is solid and not
						// gravel under it.
						if (!blockAbove.Equals(BlockValue.Air) || blockBelow.Equals(BlockValue.Air) || blockBelow.Equals(Block.GetBlockValue("terrGravel")))
						{
							continue;
						}
						Prefab prefab = prefabDecorator.GetPrefab(biomePrefabDecoration.m_sPrefabName);
						prefab.CopyBlocksIntoChunk(w, _chunk, new Vector3i(blockWorldPosX, caveY, blockWorldPosZ), cRand, _bOverwriteExistingBlocks: true);
						if (prefab.StaticSpawnerTrigger > 0)
						{
							// The spawner sits one block above the prop's base cell and is flagged
							// as a cave spawn.
							EntitySpawner entitySpawner = new EntitySpawner(prefab.StaticSpawnerClass, new Vector3i(blockWorldPosX, caveY + 1, blockWorldPosZ), prefab.StaticSpawnerSize, prefab.StaticSpawnerTrigger);
							entitySpawner.bCaveSpawn = true;
							_chunk.GetEntitySpawners().Add(entitySpawner);
						}
					}
				}
			}
		}
		int subBiomeIdx = chunkSD[cx + cz * (16 + 1)];
		if (subBiomeIdx > -1)
		{
			// Swaps in the sub-biome without a bounds check, unlike PlaceBlocks, so every cached
			// index must be valid for this biome's subbiomes list.
			biomeDef = biomeDef.subbiomes[subBiomeIdx];
		}
		BiomePrefabDecoration prefabDecoration = ((biomeDef.m_DecoPrefabs.Count <= 0) ? null : biomeDef.m_DecoPrefabs[cRand.Next(biomeDef.m_DecoPrefabs.Count)]);
		// The prefab is picked first and its own probability is tested after; with m_Prob 0.25 a
		// draw of 0.6 returns, so on average a quarter of the picks go ahead.
		if (prefabDecoration == null || prefabDecoration.m_Prob < cRand.NextDouble())
		{
			return;
		}
		PrefabModelDecorator prefabModelDecorator = null;
		Prefab hubPrefab = prefabDecorator.GetPrefab(prefabDecoration.m_sPrefabName);
		if (hubPrefab == null)
		{
			Log.Error("Biome hub prefab not found: " + prefabDecoration.m_sPrefabName + ".");
			return;
		}
		// A fresh decorator is built for each attempt with a place count of 1, so the count check
		// below passes once for this call.
		prefabModelDecorator = new PrefabModelDecorator(hubPrefab, 1);
		Vector3i size = prefabModelDecorator.GetSize();
		// Half the footprint must start inside the chunk; with size.x 7, cx 13 gives 13 + 3 = 16
		// and is rejected, while cx 12 is accepted and its footprint 12..18 runs into the +X
		// neighbor.
		if (cx + size.x / 2 >= 16 || cz + size.z / 2 >= 16)
		{
			return;
		}
		bool fits = true;
		// Each footprint cell is looked up in whichever of the four chunks holds it; any state
		// other than Everything or NoBigOnlySmall rejects the prefab.
		for (int j = 0; fits && j < size.x; j++)
		{
			for (int k = 0; fits && k < size.z; k++)
			{
				Chunk chunk = _chunk;
				int localX = cx + j;
				int localZ = cz + k;
				if (localX < 16 && localZ < 16)
				{
					chunk = _chunk;
				}
				else if (localX >= 16 && localZ < 16)
				{
					chunk = cXp1Z;
				}
				else if (localX < 16 && localZ >= 16)
				{
					chunk = cXZp1;
				}
				else
				{
					chunk = cXp1Zp1;
				}
				switch (chunk.GetDecoAllowedAt(World.toBlockXZ(blockWorldPosX + j), World.toBlockXZ(blockWorldPosZ + k)))
				{
				default:
					fits = false;
					break;
				case EnumDecoAllowed.Everything:
				case EnumDecoAllowed.NoBigOnlySmall:
					break;
				}
			}
		}
		if (!fits)
		{
			return;
		}
		// The base height is taken at the middle of the footprint, but the air and ground test
		// below still uses the corner column cx, cz.
		height = _chunk.GetTerrainHeight(cx + size.x / 2, cz + size.z / 2) + 1;
		BlockValue aboveBlock = _chunk.GetBlock(cx, height + 1, cz);
		BlockValue belowBlock = _chunk.GetBlock(cx, height - 1, cz);
		if (!aboveBlock.Equals(BlockValue.Air) || belowBlock.Equals(BlockValue.Air) || belowBlock.Equals(Block.GetBlockValue("terrGravel")))
		{
			return;
		}
		// Also requires the border of the prefab's volume in the world to be empty above the base.
		if (!BlockTools.IsCubeBorderEmpty(w, new Vector3i(blockWorldPosX, height + 1, blockWorldPosZ), prefabModelDecorator.GetSize()))
		{
			return;
		}
		if (prefabModelDecorator.iPlaceCount > 0)
		{
			prefabModelDecorator.iPlaceCount--;
			// Rotates by 0 to 3 quarter turns around Y, and PrepareRotate is only called when at
			// least one turn follows.
			int rotations = cRand.Next(0, 4);
			if (rotations != 0)
			{
				prefabModelDecorator.PrepareRotate();
			}
			for (int l = 0; l < rotations; l++)
			{
				prefabModelDecorator.RotateY();
			}
			// Placed at the corner column, raised by the prefab's own yOffset, and the terrain is
			// then snapped to the placed area.
			prefabModelDecorator.CopyIntoWorldLocal(w, _chunk, new Vector3i(blockWorldPosX, height + prefabModelDecorator.prefab.yOffset, blockWorldPosZ));
			prefabModelDecorator.prefab.SnapTerrainToArea(w.ChunkCache, new Vector3i(blockWorldPosX, height, blockWorldPosZ));
		}
	}

	/// <summary>
	/// Collects candidate heights for one column, each paired with the biome id whose deco blocks
	/// apply there. At most one deco block is then placed per candidate. Big and small decorations
	/// mark the area around them so later columns cannot overlap them.
	/// </summary>
	private void PlaceBlocks(World _w, Chunk _chunk, Chunk cXp1Z, Chunk cXZp1, Chunk cXp1Zp1, int _worldX, int _worldZ, int cx, int cz, BiomeDefinition biomeDef, HubCell biomeCellData)
	{
		Chunk chunk = _chunk;
		int height = chunk.GetTerrainHeight(cx, cz);
		var heights = new List<int>();
		List<byte> biomeIds = new List<byte>();
		List<CaveAbstract> cavesTopDown = biomeCellData.GetCavesTopDown(new Vector2(_worldX + cx, _worldZ + cz), true);
		bool hasCaves = cavesTopDown.Count > 0;
		// Cave columns are scanned from y 1 up to the terrain height to find floors, ceilings and
		// the surface, while other columns only test the surface.
		if (hasCaves)
		{
			for (int i = 1; i < height + 1; i++)
			{
				BlockValue block = chunk.GetBlock(cx, i, cz);
				if (!block.Equals(BlockValue.Air))
				{
					continue;
				}
				BlockValue blockAbove = chunk.GetBlock(cx, i + 1, cz);
				BlockValue blockBelow = chunk.GetBlock(cx, i - 1, cz);
				int newHeight = height;
				if (biomeCellData != null)
				{
					if (i < height)
					{
						// An air cell with air above and solid, non-gravel ground below is a cave
						// floor and uses biome id 13.
						if (i < height && blockAbove.Equals(BlockValue.Air) && !blockBelow.Equals(BlockValue.Air) && !blockBelow.Equals(Block.GetBlockValue("terrGravel")))
						{
							heights.Add(i);
							biomeIds.Add(13);
						}
						else if (i < height && blockBelow.Equals(BlockValue.Air) && !blockAbove.Equals(BlockValue.Air))
						{
							heights.Add(i);
							biomeIds.Add(14);
							newHeight = i;
						}
					}
					else if (i == height && newHeight == height)
					{
						BlockValue groundBlock = _chunk.GetBlock(cx, i - 1, cz);
						if (groundBlock.type != BlockValue.Air.type && groundBlock.type != Block.GetBlockValue("terrGravel").type)
						{
							heights.Add(i);
							biomeIds.Add(biomeDef.m_Id);
						}
					}
				}
				else if (i == height && newHeight == height)
				{
					BlockValue groundBlock = _chunk.GetBlock(cx, i - 1, cz);
					if (groundBlock.type != BlockValue.Air.type && groundBlock.type != Block.GetBlockValue("terrGravel").type)
					{
						heights.Add(i);
						biomeIds.Add(biomeDef.m_Id);
						_chunk.SetDensity(cx, i - 1, cz, -128);
					}
				}
				if (i > height && newHeight != height)
				{
					chunk.SetHeight(cx, cz, (byte)newHeight);
				}
			}
		}
		else
		{
			int type = 0;
			if (height > 0)
			{
				BlockValue groundBlock = _chunk.GetBlock(cx, height - 1, cz);
				type = groundBlock.type;
			}
			if (type != BlockValue.Air.type && type != Block.GetBlockValue("terrGravel").type)
			{
				heights.Add(height);
				biomeIds.Add(biomeDef.m_Id);
			}
		}
		for (int j = 0; j < heights.Count; j++)
		{
			height = heights[j];
			biomeDef = RandomWorldGenerator.Instance.BiomeDefinitions[biomeIds[j]];
			// Candidates at 255 or above are skipped before any block at that height is read.
			if (height >= 255)
			{
				continue;
			}
			BlockValue blockAt = chunk.GetBlock(cx, height, cz);
			if (!blockAt.Equals(BlockValue.Air))
			{
				continue;
			}
			EnumDecoAllowed decoAllowedAt = chunk.GetDecoAllowedAt(cx, cz);
			// Only these three states accept a deco block; NoBigNoSmall, which placed areas and
			// paths leave behind, excludes the column.
			if (decoAllowedAt != EnumDecoAllowed.Everything && decoAllowedAt != EnumDecoAllowed.NoBigOnlySmall && decoAllowedAt != EnumDecoAllowed.OnlySloped)
			{
				continue;
			}
			if (biomeDef == null)
			{
				continue;
			}
			int subBiomeIdx = chunkSD[cx + cz * (16 + 1)];
			// Unlike DecorateWithPrefabs, the cached sub-biome is only applied when the index fits
			// the list.
			if (subBiomeIdx > -1 && subBiomeIdx < biomeDef.subbiomes.Count)
			{
				biomeDef = biomeDef.subbiomes[subBiomeIdx];
			}
			int blockWorldPosX = chunk.GetBlockWorldPosX(cx);
			int blockWorldPosZ = chunk.GetBlockWorldPosZ(cz);
			// Deco blocks are tried in list order, each with its own probability; the first one
			// placed ends the loop, so earlier entries take precedence.
			for (int k = 0; k < biomeDef.m_DecoBlocks.Count; k++)
			{
				BlockValue blockValue = biomeDef.m_DecoBlocks[k].m_BlockValue;
				Block decoBlock = Block.list[blockValue.type];
				if (decoAllowedAt == EnumDecoAllowed.OnlySloped && !decoBlock.CanDecorateOnSlopes)
				{
					continue;
				}
				if (decoBlock.blockMaterial.IsPlant && Block.list[chunk.GetBlock(cx, height - 1, cz).type].blockMaterial.FertileLevel == 0)
				{
					continue;
				}
				if (cRand.NextDouble() >= (double)biomeDef.m_DecoBlocks[k].m_Prob)
				{
					continue;
				}
				int bigRadius = decoBlock.BigDecorationRadius;
				int smallRadius = decoBlock.SmallDecorationRadius;
				// The area checked around a block spans 2 * radius + 1 cells per side, starting at
				// cx, cz and reaching toward +X and +Z.
				int radius = Utils.FastMax(bigRadius, smallRadius);
				if (radius > 0)
				{
					// With radius 2 and cx 10, the test is 12 < 16 and passes; the area covers
					// local x 10..14.
					if (cx + radius >= 16 || cz + radius >= 16)
					{
						continue;
					}
					bool fits = true;
					for (int dx = -radius; fits && dx <= radius; dx++)
					{
						for (int dz = -radius; fits && dz <= radius; dz++)
						{
							int localX = cx + radius + dx;
							int localZ = cz + radius + dz;
							Chunk neighborChunk;
							if (localX < 16 && localZ < 16)
							{
								neighborChunk = _chunk;
							}
							else if (localX >= 16 && localZ < 16)
							{
								neighborChunk = cXp1Z;
								localX -= 16;
							}
							else if (localX < 16 && localZ >= 16)
							{
								neighborChunk = cXZp1;
								localZ -= 16;
							}
							else
							{
								neighborChunk = cXp1Zp1;
								localX -= 16;
								localZ -= 16;
							}
							EnumDecoAllowed neighborDecoAllowed = neighborChunk.GetDecoAllowedAt(localX, localZ);
							// Cells in the inner square of side 2 * smallRadius + 1 also accept
							// TooSteep, while cells in the outer ring do not.
							if (dx >= -smallRadius && dx <= smallRadius && dz >= -smallRadius && dz <= smallRadius)
							{
								if (neighborDecoAllowed != 0 && neighborDecoAllowed != EnumDecoAllowed.OnlySloped && neighborDecoAllowed != EnumDecoAllowed.TooSteep && neighborDecoAllowed != EnumDecoAllowed.NoBigOnlySmall)
								{
									fits = false;
									break;
								}
							}
							else if (neighborDecoAllowed != 0 && neighborDecoAllowed != EnumDecoAllowed.OnlySloped && neighborDecoAllowed != EnumDecoAllowed.NoBigOnlySmall)
							{
								fits = false;
								break;
							}
							int worldX = blockWorldPosX + radius + dx;
							int worldZ = blockWorldPosZ + radius + dz;
							float subBiomeFactor;
							BiomeDefinition biomeAt = biomeProvider.GetBiomeAt(worldX, worldZ, out subBiomeFactor);
							int subBiomeIdxAt = biomeProvider.GetSubBiomeIdxAt(biomeAt, worldX, neighborChunk.GetTerrainHeight(localX, localZ), worldZ, subBiomeFactor);
							// Every cell in the area must lie in the same sub-biome as the column,
							// so large blocks never straddle a sub-biome edge.
							if (subBiomeIdxAt != subBiomeIdx)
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
				// Loot placeholders are swapped for a concrete block; if the swap gives air, this
				// candidate height gets nothing and the later deco blocks are not tried.
				BlockValue placedValue = LootContainer.lootPlaceholderMap.Replace(blockValue, cRand);
				if (placedValue.Equals(BlockValue.Air))
				{
					break;
				}
				Vector3i placePos = new Vector3i(cx, height, cz);
				if (biomeDef.m_DecoBlocks[k].randomRotateMax > 0)
				{
					// The + 0.5 rounds to the nearest rotation; with randomRotateMax 3, a draw of
					// 0.9 gives 3.2 and becomes 3, so both end values come up half as often as the
					// middle ones.
					placedValue.rotation = (byte)(cRand.NextDouble() * (double)biomeDef.m_DecoBlocks[k].randomRotateMax + 0.5);
				}
				if (radius == 0)
				{
					placePos = new Vector3i(cx, height, cz);
				}
				else
				{
					int centerX = cx + radius;
					int centerZ = cz + radius;
					Chunk targetChunk = ((centerX >= 16 || centerZ >= 16) ? ((centerX >= 16 && centerZ < 16) ? cXp1Z : ((centerX < 16 && centerZ >= 16) ? cXZp1 : cXp1Zp1)) : _chunk);
					chunk = targetChunk;
					placePos = World.toBlock(blockWorldPosX + radius, height, blockWorldPosZ + radius);
					placePos.y = height;
					// The small radius is read again from the block that was actually placed,
					// because loot replacement can change its type.
					smallRadius = Block.list[placedValue.type].SmallDecorationRadius;
					for (int dx = -radius; dx <= radius; dx++)
					{
						for (int dz = -radius; dz <= radius; dz++)
						{
							int areaX = cx + radius + dx;
							int areaZ = cz + radius + dz;
							targetChunk = ((areaX >= 16 || areaZ >= 16) ? ((areaX >= 16 && areaZ < 16) ? cXp1Z : ((areaX < 16 && areaZ >= 16) ? cXZp1 : cXp1Zp1)) : _chunk);
							// The inner square becomes NoBigNoSmall and the outer ring
							// NoBigOnlySmall, so small blocks can still fill the ring later while
							// big ones cannot.
							if (dx >= -smallRadius && dx <= smallRadius && dz >= -smallRadius && dz <= smallRadius)
							{
								targetChunk.SetDecoAllowedAt(World.toBlockXZ(blockWorldPosX + radius + dx), World.toBlockXZ(blockWorldPosZ + radius + dz), EnumDecoAllowed.NoBigNoSmall);
							}
							else
							{
								targetChunk.SetDecoAllowedAt(World.toBlockXZ(blockWorldPosX + radius + dx), World.toBlockXZ(blockWorldPosZ + radius + dz), EnumDecoAllowed.NoBigOnlySmall);
							}
						}
					}
				}
				// OnBlockPlaced is skipped only at the terrain base height.
				if (placePos.y != RWGTerrainGenerator.BaseHeight)
				{
					placedValue = Block.list[placedValue.type].OnBlockPlaced(_w, 0, placePos, placedValue, cRand);
				}
				chunk.SetBlock(_w, placePos.x, placePos.y, placePos.z, placedValue);
				Block placedBlock = Block.list[placedValue.type];
				// The terrain under the block is snapped to it, unless its shape opts out or it is
				// itself terrain decoration.
				if (!placedBlock.shape.IsOmitTerrainSnappingUp && !placedBlock.IsTerrainDecoration)
				{
					_w.ChunkCache.SnapTerrainToPositionAroundLocal(chunk.ToWorldPos(placePos) - Vector3i.up);
				}
				break;
			}
		}
	}

	/// <summary>
	/// A column whose lot returns a non-air block still allows small decoration but no longer
	/// allows big blocks or hub prefabs.
	/// </summary>
	private void PlaceLots(World _w, Chunk _chunk, int _worldX, int _worldZ, int _blockX, int _blockZ, HubCell _biomeCell)
	{
		Chunk chunk = _chunk;
		if (_biomeCell == null)
		{
			return;
		}
		HubCell.Lot info;
		if (!_biomeCell.GetBlockValueOnLot(new Vector2(_worldX + _blockX, _worldZ + _blockZ), out info).Equals(BlockValue.Air))
		{
			_chunk.SetDecoAllowedAt(_blockX, _blockZ, EnumDecoAllowed.NoBigOnlySmall);
		}
	}

	/// <summary>
	/// Sets a column's path material and decals, with an optional block on top, when it lies within
	/// a path's radius. Columns just outside the path are reserved for small decoration only.
	/// Distances from GetPathInfoFromPoint are compared with RadiusSqr, so they are squared.
	/// </summary>
	private void PlacePaths(World _w, Chunk _chunk, Chunk cXp1Z, Chunk cXZp1, Chunk cXp1Zp1, int _worldX, int _worldZ, int _blockX, int _blockZ, HubCell _biomeCell)
	{
		Chunk chunk = _chunk;
		if (_biomeCell == null)
		{
			return;
		}
		HubCell.PathInfo pathInfoFromPoint = _biomeCell.GetPathInfoFromPoint(new Vector2(_worldX + _blockX, _worldZ + _blockZ), false);
		if (!pathInfoFromPoint.HasData)
		{
			return;
		}
		// Just outside the path, a band of 1024 squared units stays small-only; if RadiusSqr is
		// 16, squared distances from 16 up to 1040 (up to about 32.2 blocks) are marked.
		if (pathInfoFromPoint.distance > pathInfoFromPoint.path.RadiusSqr)
		{
			if (pathInfoFromPoint.distance <= pathInfoFromPoint.path.RadiusSqr + 1024f)
			{
				_chunk.SetDecoAllowedAt(_blockX, _blockZ, EnumDecoAllowed.NoBigOnlySmall);
			}
			return;
		}
		byte height = _chunk.GetTerrainHeight(_blockX, _blockZ);
		byte aboveHeight = (byte)(height + 1);
		PoiMapElement poiMapElement = _w.Biomes.getPoiForColor(Convert.ToUInt32("ff000000", 16));
		// Highway and interbiome highway columns within 1.5 blocks of the edge, except at the
		// path's first and last point, get asphalt; with Radius 5 and squared distance 14, 5 -
		// 3.74 = 1.26 gives asphalt.
		if (pathInfoFromPoint.path.Radius - Mathf.Sqrt(pathInfoFromPoint.distance) <= 1.5f && (pathInfoFromPoint.path.GetType().Equals(typeof(PathHighway)) || pathInfoFromPoint.path.GetType().Equals(typeof(PathInterbiomeHighway))) && (pathInfoFromPoint.pathPointBIndex != pathInfoFromPoint.path.Points.Count - 1 || !pathInfoFromPoint.pointIsOnPointB) && (pathInfoFromPoint.pathPointAIndex != 0 || !pathInfoFromPoint.pointIsOnPointA))
		{
			if (_chunk.GetDensity(_blockX, aboveHeight, _blockZ) < 0)
			{
				_chunk.SetBlock(_w, _blockX, aboveHeight, _blockZ, Block.GetBlockValue("terrAsphalt"));
			}
			// Sets the block on the POI element returned by the lookup above, and the base block
			// below is then taken from that element.
			poiMapElement.m_BlockValue = Block.GetBlockValue("terrAsphalt");
			poiMapElement.m_sBlockName = Block.list[Block.GetBlockValue("terrAsphalt").type].GetBlockName();
		}
		else if (pathInfoFromPoint.path.GetType().Equals(typeof(PathRiver)))
		{
			// The river surface comes from the provider's full height plus 62 and is truncated to
			// a byte; every cell from the terrain height up to it gets density 127 and the river
			// material.
			height = (byte)(RandomWorldGenerator.Instance.biomeProvider.GetFullHeightAt(_worldX + _blockX, _worldZ + _blockZ) - 0.5f + 62f);
			for (int y = aboveHeight - 1; y < height; y++)
			{
				if (_chunk.GetDensity(_blockX, y, _blockZ) != 127)
				{
					_chunk.SetDensity(_blockX, y, _blockZ, 127);
				}
				_chunk.SetBlock(_w, _blockX, y, _blockZ, pathInfoFromPoint.path.PathMaterial);
			}
			poiMapElement.m_BlockValue = pathInfoFromPoint.path.PathMaterial;
			poiMapElement.m_sBlockName = Block.list[pathInfoFromPoint.path.PathMaterial.type].GetBlockName();
		}
		else
		{
			if (_chunk.GetDensity(_blockX, aboveHeight, _blockZ) < 0)
			{
				_chunk.SetBlock(_w, _blockX, aboveHeight, _blockZ, pathInfoFromPoint.path.PathMaterial);
			}
			poiMapElement.m_BlockValue = pathInfoFromPoint.path.PathMaterial;
			poiMapElement.m_sBlockName = Block.list[pathInfoFromPoint.path.PathMaterial.type].GetBlockName();
		}
		// Country roads switch to another POI element after the material was set above, so they
		// use that element's own block, decals and top blocks.
		if (pathInfoFromPoint.path.Type.Equals(PathType.CountryRoad))
		{
			poiMapElement = _w.Biomes.getPoiForColor(Convert.ToUInt32("ff80dcff", 16));
		}
		if (poiMapElement == null)
		{
			return;
		}
		if (poiMapElement.m_BlockValue.Equals(BlockValue.Air))
		{
			return;
		}
		BlockValue pathBlock = poiMapElement.m_BlockValue;
		PoiMapDecal randomDecal = poiMapElement.GetRandomDecal(cRand);
		// A decal is added only on almost flat ground (normal y above 0.98) and only when the cell
		// next to the decal's face is type 0.
		if (randomDecal != null && _chunk.GetTerrainNormal(_blockX, _blockZ).y > 0.98f)
		{
			BlockValue neighborBlock = _w.GetBlock(new Vector3i(_worldX + _blockX, height, _worldZ + _blockZ) + new Vector3i(Utils.BlockFaceToVector(randomDecal.face)));
			if (neighborBlock.type == 0)
			{
				pathBlock.hasdecal = true;
				pathBlock.decalface = randomDecal.face;
				pathBlock.decaltex = (byte)randomDecal.textureIndex;
			}
		}
		// Written raw at the terrain height; shapes that are not terrain get air density so they
		// do not also form terrain there.
		chunk.SetBlockRaw(_blockX, height, _blockZ, pathBlock);
		if (!Block.list[pathBlock.type].shape.IsTerrain())
		{
			chunk.SetDensity(_blockX, height, _blockZ, MarchingCubes.DensityAir);
		}
		PoiMapBlock randomBlockOnTop = poiMapElement.GetRandomBlockOnTop(cRand);
		// An offset block on top is always tried, while one with offset 0 needs the cell above the
		// path to be type 0.
		if (randomBlockOnTop != null && (randomBlockOnTop.offset != 0 || _w.GetBlock(new Vector3i(_worldX + _blockX, height + 1, _worldZ + _blockZ)).type == 0))
		{
			Block topBlock = Block.list[randomBlockOnTop.blockValue.type];
			bool fits = true;
			int bigDecorationRadius = topBlock.BigDecorationRadius;
			int smallDecorationRadius = topBlock.SmallDecorationRadius;
			int radius = Utils.FastMax(bigDecorationRadius, smallDecorationRadius);
			if (radius > 0)
			{
				if (_blockX + radius >= 16 || _blockZ + radius >= 16)
				{
					fits = false;
				}
				// Uses the same inner and outer area rules as PlaceBlocks but has no sub-biome
				// test, and it leaves no area marks behind.
				for (int i = -radius; fits && i <= radius; i++)
				{
					for (int j = -radius; fits && j <= radius; j++)
					{
						int localX = _blockX + radius + i;
						int localZ = _blockZ + radius + j;
						Chunk neighborChunk;
						if (localX < 16 && localZ < 16)
						{
							neighborChunk = _chunk;
						}
						else if (localX >= 16 && localZ < 16)
						{
							neighborChunk = cXp1Z;
							localX -= 16;
						}
						else if (localX < 16 && localZ >= 16)
						{
							neighborChunk = cXZp1;
							localZ -= 16;
						}
						else
						{
							neighborChunk = cXp1Zp1;
							localX -= 16;
							localZ -= 16;
						}
						EnumDecoAllowed decoAllowedAt = neighborChunk.GetDecoAllowedAt(localX, localZ);
						if (i >= -smallDecorationRadius && i <= smallDecorationRadius && j >= -smallDecorationRadius && j <= smallDecorationRadius)
						{
							if (decoAllowedAt != 0 && decoAllowedAt != EnumDecoAllowed.OnlySloped && decoAllowedAt != EnumDecoAllowed.TooSteep && decoAllowedAt != EnumDecoAllowed.NoBigOnlySmall)
							{
								fits = false;
								break;
							}
						}
						else if (decoAllowedAt != 0 && decoAllowedAt != EnumDecoAllowed.OnlySloped && decoAllowedAt != EnumDecoAllowed.NoBigOnlySmall)
						{
							fits = false;
							break;
						}
					}
				}
			}
			if (!_w.bEditorMode)
			{
				pathBlock = LootContainer.lootPlaceholderMap.Replace(randomBlockOnTop.blockValue, cRand);
			}
			else
			{
				pathBlock = randomBlockOnTop.blockValue;
			}
			if (fits)
			{
				// An unchanged block is written raw at its offset, while a block swapped by loot
				// replacement goes through SetBlock one above the path and ignores the offset.
				if (pathBlock.Equals(randomBlockOnTop.blockValue))
				{
					chunk.SetBlockRaw(_blockX, height + 1 + randomBlockOnTop.offset, _blockZ, pathBlock);
				}
				else
				{
					chunk.SetBlock(_w, _blockX, height + 1, _blockZ, pathBlock);
				}
			}
		}
		// Every column within the path's radius ends as NoBigNoSmall, so PlaceBlocks never adds a
		// deco block there.
		chunk.SetDecoAllowedAt(_blockX, _blockZ, EnumDecoAllowed.NoBigNoSmall);
	}
}
