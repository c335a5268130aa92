/*
 * Holds an entity's sleeping-bag positions and keeps the world map's sleeping-bag markers in step
 * with them.
 */
using System.Collections.Generic;

public class EntityBedrollPositionList
{
  private EntityAlive entity;
  private List<Vector3i> bedrollPositions = new List<Vector3i>();

  public EntityBedrollPositionList(EntityAlive _e) => this.entity = _e;

  public void Add(Vector3i _pos)
  {
    this.bedrollPositions.Add(_pos);
    // This is an assignment, not a set: a remote entity has the flag cleared, and a local one has
    // it raised.
    this.entity.bPlayerStatsChanged = !this.entity.isEntityRemote;
    this.entity.world.objectsOnMap.Add(new MapObjectSleepingBag(_pos.ToVector3(), this.entity));
  }

  public bool Remove(Vector3i _pos)
  {
    for (int idx = 0; idx < this.bedrollPositions.Count; ++idx)
    {
      // Only the first equal position is removed, so a duplicate added twice needs two calls to
      // Remove.
      if (this.bedrollPositions[idx].Equals((object) _pos))
      {
        // The map marker is removed by object type and entity id, not by position.
        this.entity.world.objectsOnMap.Remove(EnumMapObjectType.SleepingBag, this.entity.entityId);
        this.bedrollPositions.RemoveAt(idx);
        this.entity.bPlayerStatsChanged = !this.entity.isEntityRemote;
        return true;
      }
    }
    // An unknown position changes nothing and returns false.
    return false;
  }

  /// <summary>
  /// Only the list is cleared; map markers and the stats flag are left as they are.
  /// </summary>
  public void Clear() => this.bedrollPositions.Clear();

  /// <summary>
  /// Takes over the positions another end sent (null for none); map markers are left as they are.
  /// </summary>
  public void Set(Vector3i[] _positions)
  {
    this.bedrollPositions.Clear();
    if (_positions != null)
      this.bedrollPositions.AddRange(_positions);
  }

  public int Count => this.bedrollPositions.Count;

  public Vector3i this[int _idx] => this.bedrollPositions[_idx];

  public Vector3i[] GetCopy()
  {
    // An empty list gives null, not an empty array, so callers must check for null.
    return this.bedrollPositions.Count <= 0 ? null : this.bedrollPositions.ToArray();
  }
}
