/*
 * Writes rule-chosen prefab lots into world chunks and finds the lot nearest a position.
 * DecorateChunk looks up the cell that covers a chunk and goes through its lots. For each lot
 * whose prefab overlaps the chunk, it registers a trader area, adds a one-time entity spawner, and
 * then calls CopyPrefabIntoChunk to write the blocks. GetClosestPOIToWorldPos searches cells in
 * square rings around a grid position and keeps the lot centre with the smallest squared distance.
 * The trader-area and spawner checks read state kept in the world and on each prefab, so calls for
 * neighbouring chunks do not repeat that work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RWG2 {
  public class RWGPrefabDecorator : DynamicPrefabDecorator {
#region Fields

    private StaticEntitySpawnerDecorator seDecorator;
    private List<PrefabInstance> prefabInstanceList = new List<PrefabInstance>();

    private int maxPrefabDimension = 1000;

#endregion


#region Constructors

    /// <summary>
    /// Stores the spawner decorator; nothing else is set up here.
    /// </summary>
    public RWGPrefabDecorator(StaticEntitySpawnerDecorator _entitySpawner) {
      this.seDecorator = _entitySpawner;
    }

#endregion


#region Methods

    /// <summary>
    /// Every block copy uses overwrite mode; lots with no prefab are skipped.
    /// </summary>
    public override void DecorateChunk(World _world, Chunk _chunk, System.Random _random) {
      bool overwriteExistingBlocks = true;

      Vector3i chunkPos = _chunk.GetWorldPos();

      HubCell cell = RWGCore.Instance.GetBiomeCellByWorldPos(chunkPos.x, chunkPos.z);

      List<HubCell.Lot> lots = cell.GetLots();
      for (int i = 0; i < lots.Count; i++){
        HubCell.Lot lot = lots [i];
        if (lot.Prefab == null)
          continue;

        // A cheap distance cut before the overlap test: it skips lots whose area centre is more
        // than 128 world units from the chunk origin (128 squared is 16384).
        if((MathUtils.XUtils.DistSqr(lot.Area.center, new Vector2(chunkPos.x, chunkPos.z)) > 16384))
          continue;
        
        if(lot.Prefab.Overlaps(_chunk, lot.Center)){
          if(lot.Prefab.bTraderArea){
            // Registers the area only when none exists at the spawn position, so every chunk a
            // trader prefab overlaps shares one area.
            if(GameManager.Instance.World.GetTraderAreaAt(lot.PrefabSpawnPos) == null)
              GameManager.Instance.World.AddTraderArea( new TraderArea(lot.PrefabSpawnPos, lot.Prefab.size, lot.Prefab.TraderAreaProtect, lot.Prefab.TraderAreaTeleportCenter, lot.Prefab.TraderAreaTeleportSize));
          }

          // StaticSpawnerCreated makes the spawner a one-time creation per prefab; a trigger of
          // zero or less means the prefab gets no spawner.
          if(lot.Prefab.StaticSpawnerCreated == false && lot.Prefab.StaticSpawnerTrigger > 0){	
            string className = lot.Prefab.StaticSpawnerClass;
            if(lot.Township == HubCell.TownshipType.Town)
              className = "BigGuys";

            // Only the chunk holding the lot centre gets the spawner, so it is created exactly
            // once. City lots never get one, and Town lots use the "BigGuys" class in place of the
            // prefab's own.
            long lotChunkPos = WorldChunkCache.MakeChunkKey(World.toChunkXZ(lot.Center.x), World.toChunkXZ(lot.Center.z));
            if(lot.Township != HubCell.TownshipType.City){							
              if(_chunk.Key == lotChunkPos){								
                EntitySpawner es = new EntitySpawner(className, lot.Center, lot.Prefab.StaticSpawnerSize, lot.Prefab.StaticSpawnerTrigger);
                _chunk.GetEntitySpawners().Add(es);
                lot.Prefab.StaticSpawnerCreated = true;						
              }	
            }						
          }
          
          // Spawn Prefab into chunk
          CopyPrefabIntoChunk(ref lot, _world, _chunk, _random, overwriteExistingBlocks);
        }
        // Writes the lot back at index i, so changes made through CopyPrefabIntoChunk's ref
        // parameter are kept.
        lots [i] = lot;
      }
    }   
    
    private void CopyPrefabIntoChunk(ref HubCell.Lot lot, World _world, Chunk _chunk, System.Random _random, bool _bOverwriteExistingBlocks) {
      // Skips prefabs whose base (spawn y plus yOffset) is at or below 5, or whose top is above
      // 250. For example, spawn y 60 with yOffset -2 and size.y 30 gives a base of 58 and a top of
      // 88, so the prefab is copied.
      if (lot.PrefabSpawnPos.y + lot.Prefab.yOffset <= 5f || lot.PrefabSpawnPos.y + lot.Prefab.yOffset + lot.Prefab.size.y > 250f) {
        return;
      }

      lot.Prefab.CopyBlocksIntoChunk(_world, _chunk, lot.PrefabSpawnPos + new Vector3i(0, lot.Prefab.yOffset, 0), _random, _bOverwriteExistingBlocks);
      
      // The trader area is copied after the blocks. It exists only if DecorateChunk registered it
      // earlier.
      if (lot.Prefab.bTraderArea){
        TraderArea traderarea = GameManager.Instance.World.GetTraderAreaAt(lot.PrefabSpawnPos);
        if(traderarea != null){
          traderarea.CopyIntoChunk(_world, _chunk);
        }
      }

    }

    /// <summary>
    /// Returns the centre of the nearest matching lot and sets distanceOffset to half that lot's
    /// longer side. When nothing is found, it returns (-0.1, -0.1) with distanceOffset -1.
    /// </summary>
    public override Vector2 GetClosestPOIToWorldPos(out float distanceOffset, Vector2 worldPos, string filter = "*", int maxSearchDist = -1) {
      Vector2 retVal = new Vector2(-0.1f, -0.1f);

      // Sets the starting search limit as a squared distance. For example, maxSearchDist 500 gives
      // 250000, squares too large for an int are clamped to int.MaxValue, and a negative value
      // means a limit of 1000000000.
      int minSqrDist = (maxSearchDist >= 0) ? (int)Math.Min((long)maxSearchDist * maxSearchDist, int.MaxValue) : 1000000000;

      HubCell cell = null;
      Vector2i startCellGridPos = RWGCore.Instance.WorldPosToGridPos(worldPos);
      int s = 0;
      distanceOffset = -1;

      // The number of rings is the generation distance divided by the cell size, truncated. For
      // example, 8000 / 1000 gives rings s = 0 to 7.
      for (int maxCircleRadius = (int)((float)Rules.RWGRules.Instance.CurrentRuleset.GenerationDistanceFromCenter / (float)Rules.RWGRules.Instance.CurrentRuleset.CellSize);  s < maxCircleRadius; s++){
        bool bFound = false;
        for (int x = startCellGridPos.x - s; x <= startCellGridPos.x + s; x++){
          for (int y = startCellGridPos.y - s; y <= startCellGridPos.y + s; y++){
            // Only cells on the border of the square of radius s are visited. Ring 0 is the start
            // cell alone, and ring 1 is its 8 neighbours.
            if((x == startCellGridPos.x - s || x == startCellGridPos.x + s || y == startCellGridPos.y - s || y == startCellGridPos.y + s)){
              cell = RWGCore.Instance.GetBiomeCellByGridPos(new Vector2i(x, y));
              // Skips cells whose centre lies beyond the maximum generation distance from the
              // world origin.
              if(distSqr(cell.CenterInWorld, Vector2.zero) > Rules.RWGRules.Instance.CurrentRuleset.MaxGenDistSqr)
                continue;
              
              for (int i = 0; i < cell.lots.Count; i++){
                // An empty filter or "*" matches every lot; any other filter matches prefab names
                // that contain it as a substring.
                if(filter == string.Empty || (filter == "*" || cell.lots[i].PrefabName.Contains(filter))){
                  Vector2 center = cell.lots[i].Area.center;
                  Vector2 closestWorldPos = new Vector2(center.x, cell.lots[i].Area.center.y);
                  
                  // The squared distance is truncated to an int before it is compared.
                  int sqrDist = (int)distSqr(worldPos, closestWorldPos);
                  
                  if (sqrDist < minSqrDist){
                    minSqrDist = sqrDist;
                    retVal = closestWorldPos;                    
                    
                    // For example, a lot 40 wide and 24 deep gives a distanceOffset of 20.
                    float lotSizeX = cell.lots[i].MaxCorner.x - cell.lots[i].MinCorner.x;
                    float lotSizeY = cell.lots[i].MaxCorner.y - cell.lots[i].MinCorner.y;
                    if(lotSizeX > lotSizeY)
                      distanceOffset = lotSizeX * 0.5f;
                    else
                      distanceOffset = lotSizeY * 0.5f;

                    bFound = true;
                  }
                }
              }
              
              if(bFound){
                continue;
              }
            }
          }
        }
        
        // The search stops only after the whole ring that produced a closer lot has been scanned.
        if(bFound){
          break;
        }
      }
      
    
      return retVal;
    }
#endregion
  }
}
