/*
 * A city: a grid of streets over the hub's area, one city block between each pair of streets,
 * all on ground flattened to the hub's height.
 */
using System.IO;
using RWG2.PathGenerators;
using RWG2.Rules;
using UnityEngine;

namespace RWG2.HubGenerators
{
	public class HGCity : HGAbstract
	{
		/// <summary>
		/// Side of each square city block. The gap between neighbouring blocks is one street width,
		/// so blocks repeat every CityBlockSize plus pathWidth.
		/// </summary>
		private const int CityBlockSize = 60;

		public HGCity(HubCell _hubCell, Vector2 _position, int _seed, RWG2.MathUtils.RNG _random)
			: base(_hubCell, _position, _seed, _random)
		{
			township = HubCell.TownshipType.City;
		}

		public HGCity()
		{
		}

		/// <summary>
		/// The order of steps matters: the bounding box must exist before boundingBoxHeight samples
		/// it, and Height must be set before the streets and lots copy it. UpdatePathNodes runs
		/// last because it reads paths and Height.
		/// </summary>
		public override void Init()
		{
			blockSize = Vector2.one * CityBlockSize;
			pathWidth = hubCell.HubRule.PathRadius * 2;
			pathMaterial = hubCell.HubRule.PathMaterial;
			// With PathRadius 4, pathWidth is 8 and spacing is 68. A rule width drawn as 200 gives
			// 200 / 68 = 2 blocks, and Max(1, …) keeps at least one block.
			int spacing = CityBlockSize + pathWidth;
			// Whole city blocks that fit the rule's size in metres.
			hubSizeInCityBlocks = new Vector2(Mathf.Max(1, random.NextInt((int)hubCell.HubRule.WidthMinMax.x, (int)hubCell.HubRule.WidthMinMax.y) / spacing), Mathf.Max(1, random.NextInt((int)hubCell.HubRule.HeightMinMax.x, (int)hubCell.HubRule.HeightMinMax.y) / spacing));
			// There is one more street than blocks on each axis, hence the extra pathWidth. For
			// example, 2 blocks give 2 * 68 + 8 = 144.
			Vector2 size = hubSizeInCityBlocks * spacing + Vector2.one * pathWidth;
			Vector2 min = new Vector2((int)(position.x - size.x / 2), (int)(position.y - size.y / 2));
			BoundingBox = new Rect(min, size);

			Height = boundingBoxHeight();
			// Streets sit one above the flattened ground, which SetModifiedTerrainHeight sets to
			// Height minus the base height.
			int streetHeight = Height - ((int)RWGTerrainGenerator.BaseHeight - 1);
			float radius = pathWidth / 2f;

			// Streets run along the middle of the gaps between the blocks; each one's ends are exits.
			for (int i = 0; i <= hubSizeInCityBlocks.x; i++)
			{
				// With radius 4 and spacing 68, street centres fall at min.x + 4, 72 and 140. The
				// last street spans 136 to 144, which ends exactly at the box edge.
				float x = min.x + radius + i * spacing;
				addStreet(new Vector3(x, streetHeight, BoundingBox.yMin), new Vector3(x, streetHeight, BoundingBox.yMax), radius, streetHeight);
			}
			for (int j = 0; j <= hubSizeInCityBlocks.y; j++)
			{
				float z = min.y + radius + j * spacing;
				addStreet(new Vector3(BoundingBox.xMin, streetHeight, z), new Vector3(BoundingBox.xMax, streetHeight, z), radius, streetHeight);
			}

			prefabSpawnRule = hubCell.HubRule.GetRandomPrefabSpawnRule(position);
			float trim;
			string biome = RWGCore.Instance.biomeProvider.GetBiomeAt((int)position.x, (int)position.y, out trim).m_sBiomeName;
			for (int i = 0; i < hubSizeInCityBlocks.x; i++)
			{
				for (int j = 0; j < hubSizeInCityBlocks.y; j++)
				{
					HubCell.Lot lot = new HubCell.Lot();
					// Each block starts just past a street. Block 0 spans 8 to 68, and the next
					// street spans 68 to 76.
					lot.Area = new Rect(min.x + pathWidth + i * spacing, min.y + pathWidth + j * spacing, CityBlockSize, CityBlockSize);
					lot.MinCorner = lot.Area.min;
					lot.MaxCorner = lot.Area.max;
					lot.Height = Height;
					lot.Township = township;
					lot.Type = HubCell.LotType.CityBlock;
					lot.FlattenGround = true;
					PrefabInfo prefab = prefabSpawnRule == null ? null : prefabSpawnRule.GetRandomPrefab(lot.Area.center, township, HubCell.LotType.Any, biome, lot.Area.size);
					if (prefab != null)
					{
						lot.PrefabName = prefab.Name;
						// One of four directions, 0 to 3, because NextInt excludes its upper
						// bound.
						lot.RoadDirection = random.NextInt(0, 4);
					}
					blocks.Add(lot);
					lots.Add(lot);
				}
			}
			if (prefabSpawnRule != null)
			{
				// Cleared only after every block has made its pick.
				prefabSpawnRule.ResetPrefabCounters();
			}
			UpdatePathNodes();
		}

		private void addStreet(Vector3 _start, Vector3 _end, float _radius, int _height)
		{
			// The Vector3 ends are reduced to x and z, and the street is laid level at _height.
			HubGenerationHelper.CreatePathFromTo(hubCell.CenterInWorld, _start, _end, _radius, pathMaterial, RWG2.PathGenerators.PathType.Highway, ref paths, hubCell, _height);
			hubExitPoints.Add(_start);
			hubExitPoints.Add(_end);
		}

		public override void SetModifiedTerrainHeight(ref float terrainHeight, int x, int z)
		{
			if (BoundingBox.Contains(new Vector2(x, z)))
			{
				// The ground is never lowered below the base height.
				terrainHeight = Mathf.Max(Height - (int)RWGTerrainGenerator.BaseHeight, 0);
			}
		}
	}
}
