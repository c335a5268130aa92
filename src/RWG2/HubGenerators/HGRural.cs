/*
 * Lays out a small rural hub. Init sizes the hub from its rule and derives one flat height from
 * five terrain samples. generateMainStreet then lays two crossing highway paths through the hub
 * position and records their four ends as exits. generateLots takes the road at paths[0] and tries
 * up to four prefab lots, one per diagonal corner around that road's midpoint, and generateLot
 * places each as a flat rectangle beside the road. SetModifiedTerrainHeight later uses those lot
 * rectangles to flatten the terrain, and Write and Read store the blocks list after the base state
 * in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using RWG2;
using RWG2.MathUtils;
using RWG2.PathGenerators;
using RWG2.TerrainGenerators;
using RWG2.WorldGenerators;
using RWG2.Rules;

namespace RWG2.HubGenerators
{
    public class HGRural : HGAbstract
    {
        /// <summary>
        /// Name of the biome at the hub position, looked up in Init after the height is set.
        /// </summary>
        private string biomeName;

        /// <summary>
        /// Limit on lot attempts. generateLots decrements it for each attempt, including attempts
        /// whose prefab lookup returns null, and never restores it.
        /// </summary>
        public int MaxLots = 4;


        public HGRural(HubCell _hubCell, Vector2 _position, int _seed, RNG _random)
            : base(_hubCell, _position, _seed, _random)
        {
            township = HubCell.TownshipType.Rural;
        }

        public HGRural()
        {
        }


        public override void Init()
        {
            blockSize = Vector2.one;

            // Half-extent of the hub along x and y, drawn from the rule's width and height ranges;
            // with blockSize fixed at one these are world units.
            hubSizeInCityBlocks = new Vector2(random.NextInt((int)hubCell.HubRule.WidthMinMax.x, (int)hubCell.HubRule.WidthMinMax.y), random.NextInt((int)hubCell.HubRule.HeightMinMax.x, (int)hubCell.HubRule.HeightMinMax.y));
            pathWidth = hubCell.HubRule.PathRadius * 2;
            pathMaterial = hubCell.HubRule.PathMaterial;

            // Box centred on position that reaches the half-extent plus the path radius in each
            // direction. Example: position (100,200), half-extent (3,4) and radius 2 give x from
            // 95 with width 10 and y from 194 with width 12.
            BoundingBox = new Rect((position.x - hubSizeInCityBlocks.x * blockSize.x) - hubCell.HubRule.PathRadius, (position.y - hubSizeInCityBlocks.y * blockSize.y) - hubCell.HubRule.PathRadius, (hubSizeInCityBlocks.x * blockSize.x) * 2f + pathWidth, (hubSizeInCityBlocks.y * blockSize.y) * 2f + pathWidth);

            // Terrain is sampled at the box centre and its four corners; the 255 and -255 starting
            // values only seed the min and max.
            float minHeight = 255f;
            float maxHeight = -255f;
            minHeight = Mathf.Min(getFullHeightAt((int)BoundingBox.center.x, (int)BoundingBox.center.y), minHeight);
            maxHeight = Mathf.Max(getFullHeightAt((int)BoundingBox.center.x, (int)BoundingBox.center.y), maxHeight);

            minHeight = Mathf.Min(getFullHeightAt((int)BoundingBox.max.x, (int)BoundingBox.max.y), minHeight);
            maxHeight = Mathf.Max(getFullHeightAt((int)BoundingBox.max.x, (int)BoundingBox.max.y), maxHeight);

            minHeight = Mathf.Min(getFullHeightAt((int)BoundingBox.max.x, (int)BoundingBox.min.y), minHeight);
            maxHeight = Mathf.Max(getFullHeightAt((int)BoundingBox.max.x, (int)BoundingBox.min.y), maxHeight);

            minHeight = Mathf.Min(getFullHeightAt((int)BoundingBox.min.x, (int)BoundingBox.min.y), minHeight);
            maxHeight = Mathf.Max(getFullHeightAt((int)BoundingBox.min.x, (int)BoundingBox.min.y), maxHeight);

            minHeight = Mathf.Min(getFullHeightAt((int)BoundingBox.min.x, (int)BoundingBox.max.y), minHeight);
            maxHeight = Mathf.Max(getFullHeightAt((int)BoundingBox.min.x, (int)BoundingBox.max.y), maxHeight);

            // The hub height is the midpoint of the lowest and highest samples, raised to the base
            // height if it falls below it; for example, samples spanning 60 to 70 give 65.
            Height = (int)((minHeight + maxHeight) * 0.5f);
            if (Height < (int)RWGTerrainGenerator.BaseHeight)
                Height = (int)RWGTerrainGenerator.BaseHeight;


            float blendValue = 0;

            biomeName = RWGCore.Instance.BiomeDefinitions[RWGCore.Instance.biomeProvider.GetBiomeId((int)position.x, (int)position.y, out blendValue, -10000)].m_sBiomeName;

            // The spawn rule must be chosen before generateLots runs, because lot prefabs are
            // drawn from it.
            prefabSpawnRule = hubCell.HubRule.GetRandomPrefabSpawnRule(position);

            // Streets are built before lots because generateLots reads paths[0] and its points.
            generateMainStreet(pathMaterial, pathWidth / 2);
            

            generateLots(0, Height);


            prefabSpawnRule.ResetPrefabCounters();


            UpdatePathNodes();
        }


        protected void generateMainStreet(BlockValue _pathMaterial, float _pathRadius)
        {
            // x
            float dist = hubSizeInCityBlocks.x * blockSize.x;
            // The path y is the hub height relative to the base height, plus one; for example,
            // Height 65 with base 40 gives 26.
            Vector3 start = new Vector3((int)position.x - dist, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), (int)position.y);
            Vector3 end = new Vector3((int)position.x + dist, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), (int)position.y);
            HubGenerationHelper.CreatePathFromTo(hubCell.CenterInWorld, start, end, _pathRadius, _pathMaterial, PathType.Highway, ref paths, hubCell, Height - ((int)RWGTerrainGenerator.BaseHeight - 1));

            // Both ends of each road become exits, so the list gains the two x-road ends before
            // the two y-road ends.
            hubExitPoints.Add(start);
            hubExitPoints.Add(end);


            // y
            dist = hubSizeInCityBlocks.y * blockSize.y;
            start = new Vector3((int)position.x, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), (int)position.y - dist);
            end = new Vector3((int)position.x, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), (int)position.y + dist);
            HubGenerationHelper.CreatePathFromTo(hubCell.CenterInWorld, start, end, _pathRadius, _pathMaterial, PathType.Highway, ref paths, hubCell, Height - ((int)RWGTerrainGenerator.BaseHeight - 1));

            hubExitPoints.Add(start);
            hubExitPoints.Add(end);
        }


        protected void generateLots(int _padding, int _worldHeight)
        {
            // Replaced on each call, so usedPrefabs holds counts for this layout only.
            usedPrefabs = new Dictionary<string, int>();

            bool isValidPath = false;
            int padding = _padding;
            // Lots are placed only along the first path in the list, and its first and last points
            // set the anchor midpoint.
            PathAbstract path = paths[0];

            PathPoint pathStart = path.Points[0];
            PathPoint pathEnd = path.Points[path.Points.Count - 1];
            isValidPath = pathStart.Point.x != pathEnd.Point.x;


            System.Random lotSelectionRnd = new System.Random(seed + path.BoundingBox.center.GetHashCode());
            // Seeded from the hub seed and the road's box centre, so the same hub and road give
            // the same existence rolls.
            System.Random lotExistanceRnd = new System.Random(seed + path.BoundingBox.center.GetHashCode() + 1);
            Vector2 centerOfRoadMidPoint = (path.Points[0].Point + path.Points[path.Points.Count - 1].Point) / 2;
            // The midpoint is truncated so that lot rectangles start on whole-unit coordinates.
            centerOfRoadMidPoint = new Vector2((int)centerOfRoadMidPoint.x, (int)centerOfRoadMidPoint.y);

            Vector3i size = Vector3i.zero;


            bool rotated = false;

            // Four diagonal points, each one road radius from the midpoint, in the order up-right,
            // down-right, up-left, down-left. generateLot depends on this index order to pick
            // which lot corner touches the point.
            Vector2[] offsets = new Vector2[4] 
            {
                (Vector2.right + Vector2.up   ) * path.Radius,
                (Vector2.right + Vector2.down ) * path.Radius,
                (Vector2.left  + Vector2.up   ) * path.Radius,
                (Vector2.left  + Vector2.down ) * path.Radius
            };


            // Corner 0 is always tried. A later corner is tried only if its roll is below the
            // current probability, which shrinks by a quarter after each tried corner. Example:
            // corner 0 is tried and p becomes 0.75; if corner 1 fails its roll, corner 2 still
            // faces 0.75.
            float probability = 1f;
            Vector2 offset = Vector2.zero;
            for (int i = 0; i < 4; i++)
            {
                if (i > 0)
                {
                    if (lotExistanceRnd.NextDouble() >= probability)
                        continue;
                }
                if (MaxLots == 0) break;
                MaxLots -= 1;
                probability *= 0.75f;


                offset = offsets[i];
                RWG2.Rules.PrefabInfo prefab = prefabSpawnRule.GetRandomPrefab(centerOfRoadMidPoint + offset, HubCell.TownshipType.Rural, HubCell.LotType.Any, string.Empty, Vector2.zero);
                if (prefab == null)
                    continue;

                string prefabName = prefab.Name;


                Prefab rulePrefab = RWGRules.Instance.GetPrefab(prefabName);
                size = rulePrefab.size;
                // Prefabs turned a quarter or three-quarter turn to face north have their x and z
                // sizes swapped.
                if (rulePrefab.rotationToFaceNorth == 1 || rulePrefab.rotationToFaceNorth == 3)
                {
                    size = new Vector3i(rulePrefab.size.z, rulePrefab.size.y, rulePrefab.size.x);
                }

                offset = offsets[i];
                Vector2 scaledSize = new Vector2(size.x, size.z);


                // The corner index is passed on so that generateLot anchors the lot in the
                // matching quadrant.
                generateSingleLot(_worldHeight, prefabName, size, centerOfRoadMidPoint, offset, padding, i);
            }
        }



        /// <summary>
        /// Forwards to generateLot with padding 0, whatever padding it was given.
        /// </summary>
        protected void generateSingleLot(int _worldHeight, string prefabName, Vector3i prefabSize, Vector2 centerOfRoadMidPoint, Vector2 offset, int padding, int index)
        {
            generateLot(_worldHeight, prefabName, prefabSize, centerOfRoadMidPoint, offset, 0, index);
        }


        protected void generateLot(int _worldHeight, string prefabName, Vector3i prefabSize, Vector2 centerOfRoadMidPoint, Vector2 offset, int padding, int index)
        {
            HubCell.Lot lot = new HubCell.Lot();
            lot.PrefabName = prefabName;


            Vector3i rotatedPrefabSize = prefabSize;
            // Road direction follows the sign of the offset. Every offset from generateLots has a
            // non-zero x, so the x branch always decides the direction, and those lots store their
            // size with x and z swapped.
            if (offset.y > 0) lot.RoadDirection = 2;
            else if (offset.y < 0) lot.RoadDirection = 0;
            if (offset.x > 0)
            {
                lot.RoadDirection = 3;
                rotatedPrefabSize = new Vector3i(prefabSize.z, prefabSize.y, prefabSize.x);
            }
            else if (offset.x < 0)
            {
                lot.RoadDirection = 1;
                rotatedPrefabSize = new Vector3i(prefabSize.z, prefabSize.y, prefabSize.x);
            }


            // Shifts that match the offsets order: index 0 grows right and up from the point, 1
            // grows down, 2 grows left, 3 grows left and down. Example: point (-2,-2), size x 8
            // and z 5, index 3 give origin (-10,-7), so the lot ends at the road corner.
            Vector2[] offsets = new Vector2[4] { offset, offset + new Vector2(0, -rotatedPrefabSize.z), offset + new Vector2(-rotatedPrefabSize.x, 0), offset + new Vector2(-rotatedPrefabSize.x, -rotatedPrefabSize.z) };



            lot.Area = rectFromVectorSize(centerOfRoadMidPoint + offsets[index], rotatedPrefabSize, padding);


            // All lots share the given height and are marked for flattening.
            lot.Height = _worldHeight;
            lot.FlattenGround = true;


            lots.Add(lot);
        }


        /// <summary>
        /// Only the x and z parts of _size set the rectangle; the y part is not used.
        /// </summary>
        Rect rectFromVectorSize(Vector2 _pos, Vector3i _size, int _padding)
        {
            return new Rect(_pos.x, _pos.y, _size.x, _size.z);
        }


        /// <summary>
        /// Any point inside a lot gets the hub height above the base, clamped at zero. Unity's
        /// Rect.Contains includes the min edge and excludes the max edge, and points outside every
        /// lot keep their incoming value.
        /// </summary>
        public override void SetModifiedTerrainHeight(ref float terrainHeight, int x, int z)
        {
            for (int i = 0; i < lots.Count; i++)
            {
                if (lots[i].Area.Contains(new Vector2(x, z)))
                {
                    terrainHeight = this.Height - (int)RWGTerrainGenerator.BaseHeight;
                    if (terrainHeight < 0f)
                        terrainHeight = 0f;
                }
            }
        }

        public override void Write(BinaryWriter _bw)
        {
            // Base state comes first, then the block count and each block; Read expects exactly
            // this order.
            base.Write(_bw);

            _bw.Write(blocks.Count);
            for (int i = 0; i < blocks.Count; i++)
                blocks[i].Write(_bw);

        }

        public override void Read(BinaryReader _br)
        {
            // Mirrors Write: base state, then the count, then that many lots, which replace the
            // blocks list.
            base.Read(_br);

            int count = _br.ReadInt32();
            blocks = new List<HubCell.Lot>();
            for (int i = 0; i < count; i++)
            {
                HubCell.Lot block = new HubCell.Lot();
                block.Read(_br);
                blocks.Add(block);
            }
        }

    }
}
