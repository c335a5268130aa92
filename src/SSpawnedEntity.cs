/*
 * Record of a spawned entity with its name, position, distance to the local player and spawn time.
 */
using UnityEngine;

public struct SSpawnedEntity
{
  public string name;
  public Vector3 pos;
  public float distanceToLocalPlayer;
  public float timeSpawned;
}
