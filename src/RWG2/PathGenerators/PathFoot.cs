/*
 * Highway-style path whose material and radius come from the caller instead of the hub cell's
 * rule. It reuses the inherited A* routing, smoothing and height steps, and its end points also
 * serve as lineup points.
 */
using RWG2.MathUtils;
using UnityEngine;
using RWG2.Rules;

namespace RWG2.PathGenerators
{
    public class PathFoot : PathHighway
    {
        public PathFoot(Vector2 pointA, Vector2 pointB, HubCell parent, BlockValue pathMaterial, int radius, float pointAHeight = -100.0f, float pointBHeight = -100.0f)
            : base(pointA, pointB, parent, pointAHeight, pointBHeight, pointA, pointB)
        {
            this.pointAHeight = pointAHeight;
            this.pointBHeight = pointBHeight;

            Type = PathType.Highway;

            // These are fewer smoothing points than the base's 25. In the shown code, subdivisions
            // is read only by modifyPathShapeOld, the fallback used when routing yields fewer than
            // three points.
            smoothPointsOnCurve = 20;
            subdivisions = 15;
            SetupDefaults(0, pathMaterial, 32, radius);
        }

        public PathFoot()
        { }

        protected override float getPointDistance(Vector2 _point, ref Vector2 lastPointOnLine, ref float lastPOLNormDist, ref PathPoint pointA, ref PathPoint pointB)
        {
            float closestPointOnPath = 100000000.0f;
            Vector2 idealPoint = Vector2.zero;
            return closestPointOnPath;
        }

        public override void Read (System.IO.BinaryReader _br)
        {
            base.Read (_br);
            return;
        }
    }
}
