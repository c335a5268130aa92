/*
 * Loads, creates and saves world generation data for a world described by RWGDataInfo: the mixer,
 * whole hub cells keyed by their grid position, or the raw bytes of a hub cell. HubCellExists
 * checks a position before loading, pregenCall marks creation as part of a pregeneration pass, and
 * GetMaxHubCellCacheCount reports a cache size limit.
 */
namespace RWG2
{
  public interface IRWGDataLoader
  {
    void LoadRWGMixer(RWGDataInfo rwgInfo);

    void SaveRWGMixer(RWGDataInfo rwgInfo);

    bool HubCellExists(Vector2i gridPosition, RWGDataInfo rwgInfo);

    HubCell CreateHubCell(Vector2i gridPosition, RWGDataInfo rwgInfo, bool pregenCall = false);

    HubCell LoadHubCell(Vector2i gridPosition, RWGDataInfo rwgInfo);

    void SaveHubCell(Vector2i gridPosition, HubCell hubCell, RWGDataInfo rwgInfo);

    byte[] GetHubCellBytes(Vector2i gridPosition, RWGDataInfo rwgInfo);

    void SetHubCellBytes(Vector2i gridPosition, RWGDataInfo rwgInfo, byte[] data);

    int GetMaxHubCellCacheCount();
  }
}
