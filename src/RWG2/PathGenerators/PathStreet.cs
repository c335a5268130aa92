/*
 * Flat street between two points. The shape step only assigns the constructor's height to every
 * existing point: there is no A* routing, smoothing or hub node write. Trimming levels the ground
 * to that height less 1 inside the radius. In the surrounding band it blends the ground toward
 * pointA's height and leaves trimAmount at 1.
 */
using RWG2.MathUtils;
using UnityEngine;
using RWG2.Rules;

namespace RWG2.PathGenerators
{
    public class PathStreet : PathHighway
    {
        private float streetHeight;

        public PathStreet(Vector2 pointA, Vector2 pointB, HubCell parent, float height, BlockValue _pathMaterial, float _pathRadius)
            : base(pointA, pointB, parent, -100.0f, -100.0f, pointA, pointB)
        {
            Type = PathType.Highway;
            streetHeight = height;
            // _pathRadius is truncated to int, so 2.7 gives a radius of 2.
            SetupDefaults(128, _pathMaterial, 0, (int)_pathRadius);
        }

        public PathStreet()
        { }

        public override bool CalculateTrimming(Vector2 _point, ref float trimAmount, ref float terrainHeight, ref float heightAdditive, bool calculateTrimming)
        {
            Vector2 lastPointOnLine = Vector2.zero;
            float lastPOLNormDist = 0.0f;
            PathPoint pointA = new PathPoint();
            PathPoint pointB = new PathPoint();
            float closestPointOnPath = getPointDistance(_point, ref lastPointOnLine, ref lastPOLNormDist, ref pointA, ref pointB);

            float origTrimAmount = trimAmount;

            if (closestPointOnPath < RadiusSqr)
            {
                if (calculateTrimming)
                {

                    // A zero-length nearest segment gives a NaN fraction. In that case, the ground
                    // height is set to 0 and true is returned.
                    if (float.IsNaN(lastPOLNormDist))
                    {
                        terrainHeight = 0.0f;
                        return true;
                    }

                    float positionLerp = lastPOLNormDist;

                    if (float.IsNaN(positionLerp))
                    {
                        positionLerp = 0.0001f;
                    }

                    // All points share streetHeight, so this is streetHeight less 1, clamped to
                    // 0..255. For example, 40 gives 39.
                    terrainHeight = pointA.Height + (positionLerp * (pointB.Height - pointA.Height)) - 1.0f;
                    terrainHeight = Mathf.Clamp(terrainHeight, 0.0f, 255.0f);
                    heightAdditive = -0.5f;
                }
                return true;
            }
            else if (closestPointOnPath <= RadiusSqr + trimDistSqr)
            {
                if (calculateTrimming)
                {
                    float trimDistance = Mathf.Clamp((closestPointOnPath - RadiusSqr) / trimDistSqr, 0f, 1f);
                    trimAmount = trimDistance;

                    // The band blends toward pointA's height alone. trimAmount is then set to 1
                    // rather than restored to the caller's value as the base class does.
                    float pLerpedHeight = pointA.Height - 1.0f;
                    float heightDiff = terrainHeight - pLerpedHeight;
                    heightDiff *= trimAmount;
                    float reducedHeight = pLerpedHeight + heightDiff;
                    terrainHeight = reducedHeight;
                    trimAmount = 1.0f;
                    heightAdditive = -0.5f;
                }
            }

            return false;
        }

        protected override void modifyPathShape()
        {
            generatePointHeights();
        }

        protected override void generatePointHeights()
        {
            for (int i = 0; i < Points.Count; i++)
            {
                PathPoint pathPoint = Points[i];
                pathPoint.Height = streetHeight;
                Points[i] = pathPoint;
            }
        }
    }
}
