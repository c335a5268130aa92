/*
 * Builds a short cave passage as a seeded random walk of integer steps from a start point, then
 * hangs a grotto off its last point. growPath replaces the point list with subdivisions points,
 * each offset from the one before, with the height kept near a band between 20 and 40.
 * generateBranches reads the final point, so the grotto lands at the walk's end only after
 * growPath has run.
 */
using System.Collections.Generic;
using RWG2.MathUtils;
using UnityEngine;
using RWG2.Rules;

namespace RWG2.PathGenerators
{
    public class PathGrottoEntry : CaveAbstract
    {
        private RNG startRng;

        public PathGrottoEntry(Vector3 _startPoint, HubCell _parent, int _depth)
            : base(_startPoint, _parent)
        {
            startRng = new RNG(_startPoint.ToString().GetStableHashCode());
            subdivisions = 10;
            depth = _depth;
            SetupDefaults(BlockValue.Air, 12, 3);
        }

        public PathGrottoEntry()
        {

        }

        protected override void generateBranches()
        {
            children.Add(new CaveGrotto(Points[Points.Count - 1].Point, parent, depth));
        }

        protected override void growPath()
        {
            List<PathPoint3D> newPoints = new List<PathPoint3D>();
            newPoints.Add(Points[0]);

            RNG RNG;
            int i;
            float randX, randY, randZ;
            Vector3 point, pointFinal;
            PathPoint3D pathPoint;

            PathPoint3D first = Points[0];
            // The seed mixes the start point's text form with the material type, so the same start
            // and material always give the same walk.
            RNG = new RNG(first.Point.ToString().GetStableHashCode() + pathMaterial.type.GetHashCode());

            for (i = 1; i < subdivisions; i++)
            {
                randX = (float)(RNG.NextDouble() * 2.0d) - 1.0f;
                randY = (float)(RNG.NextDouble() * 2.0d) - 1.0f;
                randZ = (float)(RNG.NextDouble() * 2.0d) - 1.0f;

                // Horizontal steps range twice as wide as vertical ones. For example, with
                // jiggleMaxOffsetDistance 3, x and z move up to ±6 and y up to ±3. The int casts
                // truncate toward zero, so offsets under 1 become 0.
                randX *= jiggleMaxOffsetDistance * 2;
                randY *= jiggleMaxOffsetDistance;
                randZ *= jiggleMaxOffsetDistance * 2;

                point = newPoints[i - 1].Point;
                pointFinal = new Vector3((int)point.x + (int)randX, (int)point.y + (int)randY, (int)point.z + (int)randZ);

                // A step that rises above 40 is pushed back down by twice the jiggle distance, and
                // one below 20 is pushed up. For example, with a jiggle of 3, a y of 43 becomes
                // 37.
                if (pointFinal.y > 40.0f)
                {
                    pointFinal.y = pointFinal.y - (jiggleMaxOffsetDistance * 2);
                }
                else if (pointFinal.y < 20.0f)
                {
                    pointFinal.y = pointFinal.y + (jiggleMaxOffsetDistance * 2);
                }

                pathPoint = new PathPoint3D();
                pathPoint.Parent = this;
                pathPoint.Point = pointFinal;
                newPoints.Add(pathPoint);
            }

            // The list is refilled in place rather than reassigned.
            Points.Clear();
            Points.AddRange(newPoints);
        }
    }
}
