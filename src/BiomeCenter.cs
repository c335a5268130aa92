/*
 * Wraps a single two-dimensional point marking a biome center.
 */
using UnityEngine;

public struct BiomeCenter
{
    public Vector2 Point;
}
