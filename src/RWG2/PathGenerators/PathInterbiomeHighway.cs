/*
 * Highway preset that passes the -100 marker for both end heights, so both are looked up, and uses
 * 10 subdivisions and 20 smoothing points.
 */
using UnityEngine;
using RWG2.Rules;

namespace RWG2.PathGenerators
{
    public class PathInterbiomeHighway : PathHighway
    {
        public PathInterbiomeHighway(Vector2 pointA, Vector2 pointB, HubCell parent)
            : base(pointA, pointB, parent, -100.0f, -100.0f, pointA, pointB)
        {
            Type = PathType.Highway;

            subdivisions = 10;
            smoothPointsOnCurve = 20;
            SetupDefaults(0, parent.CellRule.PathMaterial, 32, parent.CellRule.PathRadius);
        }
    }
}
