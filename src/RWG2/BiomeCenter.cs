/*
 * Holds a biome center as a single 2D point.
 */
using UnityEngine;

namespace RWG2
{
  public struct BiomeCenter
  {
    public Vector2 Point;
  }
}
