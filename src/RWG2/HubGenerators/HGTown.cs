/*
 * Lays out a town hub. Init draws a random hub size from the hub rule and samples the terrain at
 * five points to choose one flat town height. It then runs GenerateBlocks, GenerateLots and
 * UpdatePathNodes in that order. GenerateBlocks splits the hub rectangle into blocks, keeps the
 * blocks deep inside the hub cell and rings each with highway paths whose corners become exit
 * points. GenerateLots cuts the blocks into lots, keeps lots on a block edge and fits a rotated
 * prefab to each. The blocks list also drives terrain flattening and is what Write and Read add
 * after the base data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RWG2.HubGenerators
{
    public class HGTown:HGAbstract
    {
        /// <summary>
        /// Copy of Height taken at the start of GenerateBlocks and GenerateLots; GenerateLots
        /// stamps it onto every lot it places.
        /// </summary>
        private int height;
        /// <summary>
        /// Runs the base constructor with the same arguments, then marks this generator as a Town
        /// township.
        /// </summary>
        public HGTown(HubCell _hubCell, Vector2 _position, int _seed, RWG2.MathUtils.RNG _random):base(_hubCell,_position,_seed,_random){
			township = HubCell.TownshipType.Town;
        }

        public HGTown(){
        }

        /// <summary>
        /// Pre Evaluation Steps: Town height, Bounding Box, 
        /// </summary>
        public override void Init()
        {
            // With one-unit blocks, hubSizeInCityBlocks is the hub's size in world units.
            blockSize = new Vector2(1,1);
            hubSizeInCityBlocks = new Vector2(random.NextInt((int)hubCell.HubRule.WidthMinMax.x, (int)hubCell.HubRule.WidthMinMax.y), random.NextInt((int)hubCell.HubRule.HeightMinMax.x, (int)hubCell.HubRule.HeightMinMax.y));
            // pathWidth is a full road width; GenerateBlocks gets half of it back as its radius.
            pathWidth = hubCell.HubRule.PathRadius * 2;
            pathMaterial = hubCell.HubRule.PathMaterial;

			// The hub rectangle is centred on position and grown by one path width on every side.
			// Example: position (100,200), size 300×200 and pathWidth 10 give x -60, y 90, width
			// 320, height 220.
			BoundingBox = new Rect(position.x - hubSizeInCityBlocks.x * blockSize.x / 2 - pathWidth, position.y - hubSizeInCityBlocks.y * blockSize.y / 2 - pathWidth, hubSizeInCityBlocks.x * blockSize.x + pathWidth * 2, hubSizeInCityBlocks.y * blockSize.y + pathWidth * 2);

            // Seeds for the running minimum and maximum; a sample above 255 or below -255 is
            // clipped to these.
            float minHeight = 255;
            float maxHeight = -255;

            // Five samples are taken: the centre and the four corners of the bounding box, each
            // truncated to integers.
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

            // Height is the truncated midpoint of the lowest and highest samples. Example:
            // extremes 30 and 50 give 40, whatever the other three samples are.
            Height = (int)((minHeight + maxHeight) * 0.5f);

            // After this, Height - (int)BaseHeight is never negative, which
            // SetModifiedTerrainHeight and the path heights depend on.
            if (Height < RWGTerrainGenerator.BaseHeight)
                Height = (int)RWGTerrainGenerator.BaseHeight;

            // The spawn rule must exist before GenerateLots draws prefabs from it. Blocks must
            // exist before lots are cut from them, and the counters are reset only after every lot
            // is placed.
            prefabSpawnRule = hubCell.HubRule.GetRandomPrefabSpawnRule(position);
			GenerateBlocks(pathMaterial, pathWidth / 2);
			GenerateLots();
			prefabSpawnRule.ResetPrefabCounters();
			UpdatePathNodes();
        }

		/// <summary>
		/// Returns a new list, so callers can add or remove entries without changing this
		/// generator's list.
		/// </summary>
		public override List<HubCell.Lot> GetLots(){
			List<HubCell.Lot> newBlockList = new List<HubCell.Lot> ();
			newBlockList.AddRange (lots);
			return newBlockList;
		}

        /// <summary>
        /// check if lot touches edge and set direction 
        /// </summary>
		private List<HubCell.Lot> GetEdgeLots(List<HubCell.Lot> lots){			
			// Sets RoadDirection from the block edge the lot shares, compared as ints: 1 for xMax,
			// 3 for xMin, 0 for yMax, 2 for yMin. The x edges need width >= height and are tested
			// first, so a square corner lot gets 1 or 3. Lots matching no edge are left out of the
			// result.
			List<HubCell.Lot> edgeLots = new List<HubCell.Lot>();//filter for unique
			for (int i = 0; i < blocks.Count; i++) {

				List<HubCell.Lot> lotsToRemove = new List<HubCell.Lot>();
				for (int j = 0; j < lots.Count; j++) {
					// A lot already matched against an earlier block is skipped, so no lot appears
					// twice.
					if (edgeLots.Contains(lots[j]))
						continue;
					if (blocks [i].Area.Overlaps (lots [j].Area)) {

						var blockI = blocks [i];
						var lotJ = lots [j];

                        //direction == original
						if ((int)lotJ.Area.xMax == (int)blockI.Area.xMax && lotJ.Area.width >= lotJ.Area.height) {
							lotJ.RoadDirection = 1;
							edgeLots.Add (lotJ);
							lotsToRemove.Add (lotJ);
						}
						else if ((int)lotJ.Area.xMin == (int)blockI.Area.xMin && lotJ.Area.width >= lotJ.Area.height) {
							lotJ.RoadDirection = 3;
							edgeLots.Add (lotJ);
							lotsToRemove.Add (lotJ);
						}
						else if ((int)lotJ.Area.yMax == (int)blockI.Area.yMax && lotJ.Area.width <= lotJ.Area.height) {
							lotJ.RoadDirection = 0;
							edgeLots.Add (lotJ);
							lotsToRemove.Add (lotJ);
						}
						else if ((int)lotJ.Area.yMin == (int)blockI.Area.yMin && lotJ.Area.width <= lotJ.Area.height) {
							lotJ.RoadDirection = 2;
							edgeLots.Add (lotJ);
							lotsToRemove.Add (lotJ);
						}
                    }
				}

                //Removing used lot
				for (int j = 0; j < lotsToRemove.Count; j++) {
                    // Removal waits until this block's scan ends, because removing inside the
                    // indexed loop would shift later lots and skip one. The caller's list is
                    // changed by this step.
                    bool removed = lots.Remove(lotsToRemove[j]);
				}
			}

			return edgeLots;
        }

		/// <summary>
		/// Lots whose spawn-rule query returns no prefab are never added to lots.
		/// </summary>
		private void GenerateLots(){

			List<HubCell.Lot> tempLots = new List<HubCell.Lot> ();

            height = Height;

			for (int i = 0; i < blocks.Count; i++) {

				var block = blocks[i];
				var dist = new Vector2i ((int)Mathf.Abs ( hubCell.CenterInWorld.x - block.Area.center.x), (int)Mathf.Abs( hubCell.CenterInWorld.y - block.Area.center.y)) ;
				// Every block is split into lots of 60×60 target area. Blocks under 90×90 (8100)
				// in area are Residential and the rest Commercial; for example, an 80×100 block
				// (8000) is Residential.
				int area = 3600;
				HubCell.LotType lotType = HubCell.LotType.Commercial;

				if (block.Area.size.x * block.Area.size.y < 90*90) {
					area = 60*60;
					lotType = HubCell.LotType.Residential;
				}
					
				tempLots.AddRange(Split(block, area, 1, lotType));

			}

			System.Random lotRandomNumberGenerator = new System.Random (seed);

            var edgeLots = GetEdgeLots (tempLots);

			for (int i = 0; i < edgeLots.Count; i++) {
				var loti = edgeLots [i];
				var originalLotType = loti.Type;
				var townDist = new Vector2i ((int)Mathf.Abs (hubCell.CenterInWorld.x - loti.Area.center.x), (int)Mathf.Abs (hubCell.CenterInWorld.y - loti.Area.center.y));			

				float dist;
				string lotBiome = RWGCore.Instance.biomeProvider.GetBiomeAt((int)loti.Area.center.x, (int)loti.Area.center.y, out dist).m_sBiomeName;

				// The query uses LotType.Any rather than the lot's own type, along with the biome
				// at the lot centre and the lot size.
				RWG2.Rules.PrefabInfo prefabInfo = prefabSpawnRule.GetRandomPrefab (loti.Area.center, HubCell.TownshipType.Town, HubCell.LotType.Any, lotBiome, loti.Area.size);
				if ( prefabInfo == null)
					continue;
				loti.PrefabName = prefabInfo.Name;
				loti.Height = height;
                loti.Type = originalLotType;
                loti.Township = township;
                loti.FlattenGround = true;
                var prefab = RWG2.Rules.RWGRules.Instance.GetPrefab(loti.PrefabName).Clone();
				// The prefab is turned rotationToFaceNorth + RoadDirection times. Example:
				// rotationToFaceNorth 1 and RoadDirection 2 give three RotateY calls.
				for (int rotNum = 0; rotNum < prefab.rotationToFaceNorth+loti.RoadDirection; rotNum++) {
					prefab.RotateY (false);
				}
				// The lot shrinks to the rotated prefab's x/z size and is anchored by its road
				// edge. Direction 0 puts the top at yMax, 1 puts the right side at xMax with y +
				// 2, and 2 and 3 start at the minimum corner plus (1,1) or (1,2). Example:
				// direction 0, lot (0,0,60,60) and a 30×40 prefab give (0,20,30,40).
				switch (loti.RoadDirection) {
				case 0:

					loti.Area = new Rect (loti.Area.xMin, loti.Area.yMax - prefab.size.z, prefab.size.x, prefab.size.z);

					break;
				case 1:
					loti.Area = new Rect (loti.Area.xMax - prefab.size.x, loti.Area.yMin + 2, prefab.size.x, prefab.size.z);
					break;
				case 2:
					loti.Area = new Rect (loti.Area.xMin +1, loti.Area.yMin +1, prefab.size.x, prefab.size.z);
					break;
				case 3:
					loti.Area = new Rect (loti.Area.xMin +1, loti.Area.yMin + 2, prefab.size.x, prefab.size.z);
					break;
				}



				lots.Add (loti);
			}
		}

		/// <summary>
		/// Init passes pathWidth / 2 as hubRadius, which equals the rule's PathRadius.
		/// </summary>
		private void GenerateBlocks(BlockValue blcokValue, float hubRadius){
			System.Random numberGenerator = new System.Random(seed);

            height = Height;

			// initial HUB Block
			HubCell.Lot centerLot = new HubCell.Lot();		
			// The minimum corner is truncated to integers, but the size stays fractional.
			centerLot.Area = new Rect((int)(position.x - hubSizeInCityBlocks.x * blockSize.x / 2), (int)(position.y - hubSizeInCityBlocks.y * blockSize.y / 2), hubSizeInCityBlocks.x * blockSize.x , hubSizeInCityBlocks.y * blockSize.y );


			List<HubCell.Lot> tmp_allLots = new List<HubCell.Lot>();
			int max_lotArea = 103 * 103;

			tmp_allLots.AddRange(Split(centerLot, max_lotArea, (int)(hubRadius) * 2, HubCell.LotType.Any));

			foreach (var lot in tmp_allLots) {

				var lotCopy = lot;
				// A block is kept only if the squared distance from its centre to the cell's
				// nearest edge exceeds (half diagonal + 2·hubRadius + 96)². Example: a 100×100
				// block with radius 5 needs more than about 176.7² ≈ 31,200. Rejected blocks get
				// neither a block entry nor roads.
				var maxLotSize = Vector2.Distance (lotCopy.Area.center, lotCopy.Area.max) + hubRadius * 2 + 96; // 3 #HP + #T + #Paths / 2

				maxLotSize *= maxLotSize;
				bool isCenterBlock = hubCell.GetDistanceFromClosestEdgeSqr (lotCopy.Area.center) > maxLotSize;
				 
				if (isCenterBlock) {
                    #region Add Road
                    lotCopy.MinCorner = lotCopy.Area.min;
					lotCopy.MaxCorner = lotCopy.Area.max;

					lotCopy.Type = HubCell.LotType.Residential;
					lotCopy.Height = Height;
                    lotCopy.FlattenGround = true;

                    blocks.Add(lotCopy);

					// Top, right, bottom and left paths are each offset outward by the radius, and
					// each ends where the next begins, forming a closed ring.
					var radius1 = hubRadius;
					var radius2 = hubRadius;
                    // The path height Height - (BaseHeight - 1) is also the exit points' y value.
                    // Example: Height 40 and BaseHeight 32 give 9.
                    HubGenerationHelper.CreatePathFromTo(
                        hubCell.CenterInWorld,
                        new Vector2(lotCopy.MinCorner.x - radius2, lotCopy.MaxCorner.y + radius1),
                        new Vector2(lotCopy.MaxCorner.x + radius2, lotCopy.MaxCorner.y + radius1),
                        hubRadius,
                        blcokValue,
                        RWG2.PathGenerators.PathType.Highway,
                       ref paths,
                       hubCell,
                       Height - ((int)RWGTerrainGenerator.BaseHeight - 1));
					// Both ends of each side are recorded, so every ring corner is added twice.
					hubExitPoints.Add (new Vector3 (lotCopy.MinCorner.x - radius2, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), lotCopy.MaxCorner.y + radius1));
					hubExitPoints.Add (new Vector3 (lotCopy.MaxCorner.x + radius2, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), lotCopy.MaxCorner.y + radius1));


                    HubGenerationHelper.CreatePathFromTo(
                        hubCell.CenterInWorld,
                        new Vector2(lotCopy.MaxCorner.x + radius1, lotCopy.MaxCorner.y + radius2),
                        new Vector2(lotCopy.MaxCorner.x + radius1, lotCopy.MinCorner.y - radius2),
                        hubRadius,
                        blcokValue,
                        RWG2.PathGenerators.PathType.Highway,
                       ref paths,
                       hubCell,
                       Height - ((int)RWGTerrainGenerator.BaseHeight - 1));
					hubExitPoints.Add (new Vector3 (lotCopy.MaxCorner.x + radius1, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), lotCopy.MaxCorner.y + radius2));
					hubExitPoints.Add (new Vector3 (lotCopy.MaxCorner.x + radius1, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), lotCopy.MinCorner.y - radius2));


                    HubGenerationHelper.CreatePathFromTo(
                        hubCell.CenterInWorld,
                        new Vector2(lotCopy.MaxCorner.x + radius2, lotCopy.MinCorner.y - radius1),
                        new Vector2(lotCopy.MinCorner.x - radius2, lotCopy.MinCorner.y - radius1),
                        hubRadius,
                        blcokValue,
                        RWG2.PathGenerators.PathType.Highway,
                       ref paths,
                       hubCell,
                       Height - ((int)RWGTerrainGenerator.BaseHeight - 1));
					hubExitPoints.Add (new Vector3 (lotCopy.MaxCorner.x + radius2, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), lotCopy.MinCorner.y - radius1));
					hubExitPoints.Add (new Vector3 (lotCopy.MinCorner.x - radius2, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), lotCopy.MinCorner.y - radius1));


                    HubGenerationHelper.CreatePathFromTo(
                        hubCell.CenterInWorld,
                        new Vector2(lotCopy.MinCorner.x - radius1, lotCopy.MinCorner.y - radius2),
                        new Vector2(lotCopy.MinCorner.x - radius1, lotCopy.MaxCorner.y + radius2),
                        hubRadius,
                        blcokValue,
                        RWG2.PathGenerators.PathType.Highway,
                       ref paths,
                       hubCell,
                       Height - ((int)RWGTerrainGenerator.BaseHeight - 1));
					hubExitPoints.Add (new Vector3 (lotCopy.MinCorner.x - radius1, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), lotCopy.MinCorner.y - radius2));
					hubExitPoints.Add (new Vector3 (lotCopy.MinCorner.x - radius1, Height - ((int)RWGTerrainGenerator.BaseHeight - 1), lotCopy.MaxCorner.y + radius2));
                    #endregion
                }
			}
		}


		/// <summary>
		/// A point inside any block gets Height - BaseHeight, floored at 0; points outside every
		/// block keep the incoming value. Overlapping blocks share Height, so they agree.
		/// </summary>
		public override void SetModifiedTerrainHeight(ref float terrainHeight, int x, int z)
		{
			for (int i = 0; i < blocks.Count; i++) {
				
				if (blocks [i].Area.Contains( new Vector2 (x, z))) {
					terrainHeight = Height - (int)RWGTerrainGenerator.BaseHeight;
				
					if (terrainHeight< 0)
						terrainHeight= 0;
				}
			}
		}
		/// <summary>
		/// Writes the block count and then each block after the base data; Read must consume them
		/// in the same order.
		/// </summary>
		public override void Write(BinaryWriter _bw) {
			base.Write (_bw);
			_bw.Write (blocks.Count);
			for (int i = 0; i < blocks.Count; i++) {
				blocks [i].Write (_bw);
			}

		}
		/// <summary>
		/// Replaces blocks with the count-prefixed list that Write produced.
		/// </summary>
		public override void Read(BinaryReader _br) {
			base.Read (_br);
			int _count = _br.ReadInt32();
			blocks = new List<HubCell.Lot> ();
			for (int i = 0; i < _count; i++) {
				var lot = new HubCell.Lot ();
				lot.Read (_br);
				blocks.Add (lot);
			}
		}
	}
}
