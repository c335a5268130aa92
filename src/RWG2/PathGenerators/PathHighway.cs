/*
 * Generates a surface road between two 2D points over a hub cell, and tells the terrain how to
 * flatten or blend the ground near it. modifyPathShape routes with A* over the cell's path nodes,
 * averages interior points with their neighbours, assigns heights from hub nodes or biome terrain
 * blended toward fixed end heights, then smooths the heights. If the route has fewer than three
 * points, it falls back to subdividing and jiggling the straight line. generatePointHeights also
 * writes each height back into the hub cell's path nodes. CalculateTrimming relies on
 * getPointDistance to find the nearest segment and the fraction along it.
 */
using System;
using System.Collections.Generic;
using RWG2.MathUtils;
using RWG2.Rules;
using UnityEngine;

namespace RWG2.PathGenerators
{
    public class PathHighway : PathAbstract
    {
        /// <summary>
        /// An end height of exactly -100 is a marker: generatePointHeights replaces it with a
        /// looked-up height. Only end heights above -100 pull nearby points toward them.
        /// </summary>
        protected float pointAHeight;
        protected float pointBHeight;
        protected bool extendPointB = false;

        protected Vector2 pointALineup;
        protected Vector2 pointBLineup;

        public PathHighway(Vector2 pointA, Vector2 pointB, HubCell parent, float pointAHeight, float pointBHeight, Vector2 pointALineup, Vector2 pointBLineup)
            : base(pointA, pointB, parent)
        {
            this.pointAHeight = pointAHeight;
            this.pointBHeight = pointBHeight;

            this.pointALineup = pointALineup;
            this.pointBLineup = pointBLineup;

            Type = PathType.Highway;

            smoothPointsOnCurve = 25;
            SetupDefaults(16, parent.CellRule.PathMaterial, 128, parent.CellRule.PathRadius);
        }

        public PathHighway()
        { }

        protected override void modifyPathShape()
        {
            growPath();
            // A route of only start and end has no interior point for smoothenPath2 to move, so
            // the straight line is subdivided and jiggled instead.
            if (Points.Count < 3)
            {
                modifyPathShapeOld();
                return;
            }

            // Normals are computed from the unsmoothed A* points. Smoothing afterwards moves the
            // points but leaves these normals unchanged.
            generateNormals();

            smoothenPath2();
            generatePointHeights();
            smoothenHeights();
        }

        protected void smoothenPath2()
        {
            {
                // Runs in place, so each point averages the already smoothed previous point with
                // the original current and next points. For example, x values 0,3,0,3 become
                // 0,1,1.33,3. Both ends never move.
                for (int j = 1; j < Points.Count - 1; j++)
                {
                    Vector2 newPoint = Vector2.zero;
                    newPoint += Points[j - 1].Point;
                    newPoint += Points[j].Point;
                    newPoint += Points[j + 1].Point;
                    PathPoint pp_i = Points[j];
                    pp_i.Point = newPoint / 3;
                    Points[j] = pp_i;
                }
            }
        }

        protected void modifyPathShapeOld()
        {
            // subdividePath keeps only the first two points. jigglePath sets heights, but
            // generatePointHeights overwrites them, so only jigglePath's shifted positions
            // survive.
            subdividePath(subdivisions);
            generateNormals();
            jigglePath((float)jiggleMaxOffsetDistance);
            smoothenPath(smoothPointsOnCurve);
            generatePointHeights();
            smoothenHeights();
        }

        protected void growPath()
        {
            bool b;
            // When the search sets its out flag, any caller-given end height is reset to the -100
            // marker. generatePointHeights then looks it up from the route's actual last point.
            List<Vector2> path = AStar.GetPath(parent.HubPathNodeData, startPoint, endPoint, parent, out b);
            // A one-point route gets endPoint appended, so later steps see at least two points.
            if (path.Count == 1)
            {
                path.Add(endPoint);
            }
            if (b)
            {
                pointBHeight = -100.0f;
            }

            List<PathPoint> newPoints = new List<PathPoint>();
            for (int i = 0; i < path.Count; i++)
            {
                PathPoint pathPoint = new PathPoint();
                pathPoint.Parent = this;
                pathPoint.Point = path[i];
                newPoints.Add(pathPoint);
            }
            Points = newPoints;
        }

        protected void smoothenHeights()
        {
            // Same in-place running average as smoothenPath2, but on heights. For example,
            // 10,16,10 gives a middle height of 12, and both end heights stay fixed.
            for (int i = 1; i < Points.Count - 1; i++)
            {
                {
                    float height = 0;
                    height += Points[i - 1].Height;
                    height += Points[i].Height;
                    height += Points[i + 1].Height;
                    PathPoint pp_i = Points[i];
                    pp_i.Height = height / 3;
                    Points[i] = pp_i;
                }
            }
        }

        protected override void subdividePath(int subdivisionCount)
        {
            Vector2 p0, p1, dist, subdivDist;
            List<PathPoint> newPoints;
            PathPoint pathPoint;
            Vector2 interDist;
            int i;
            Vector2 interPointLerp;
            PathPoint pathPointInter;
            PathPoint pathPoint2;

            // Only Points[0] and Points[1] are used. Any further points are dropped and replaced
            // by subdivisionCount+1 evenly spaced points from p0 to p1. With (0,0), (30,0) and a
            // count of 15, the step is 2, giving x = 0, 2, …, 28, 30. A count of 1 or less leaves
            // just the two ends.
            PathPoint pathPoint1 = Points[0];
            p0 = pathPoint1.Point;
            p1 = Points[1].Point;
            dist = p1 - p0;
            subdivDist = new Vector2(dist.x / subdivisionCount, dist.y / subdivisionCount);

            newPoints = new List<PathPoint>();
            pathPoint = new PathPoint();
            pathPoint.Parent = this;
            pathPoint.Point = p0;
            newPoints.Add(pathPoint);

            interDist = subdivDist;
            for (i = 1; i < subdivisionCount; i++)
            {
                interPointLerp = p0 + (((float)i) * interDist);
                pathPointInter = new PathPoint();
                pathPointInter.Parent = this;
                pathPointInter.Point = interPointLerp;
                newPoints.Add(pathPointInter);
            }
            pathPoint2 = new PathPoint();
            pathPoint2.Parent = this;
            pathPoint2.Point = p1;
            newPoints.Add(pathPoint2);
            Points = newPoints;
        }

        protected override void jigglePath(float offsetDist)
        {
            List<PathPoint> newPoints = new List<PathPoint>();
            RWGBiomeGenerator provider = RWGCore.Instance.biomeProvider;
            // The first and last points are copied unchanged, while the loop covers indices 2 to
            // Count-3. As a result, the points at index 1 and Count-2 do not appear in the rebuilt
            // list.
            newPoints.Add(Points[0]);

            RNG RNG;
            float skewedOffset;
            int i;
            PathPoint pathPoint, pp_i;
            float toThisPoint, toLastPoint;
            float nearToStartEndEdgeSqr;
            Vector2 rightOfLineNormal, leftOfLineNormal;
            float height, heightLeft, heightRight;
            float heightCheckX, heightCheckY;
            int leftNearHub, rightNearHub;
            Vector2 finalPoint;
            PathPoint pathPoint2;

            PathPoint first = Points[0];
            RNG = new RNG(first.Point.ToString().GetStableHashCode());

            skewedOffset = offsetDist * 2;
            for (i = 2; i < Points.Count - 2; i++)
            {
                pathPoint = Points[i];
                toThisPoint = XUtils.DistSqr(pathPoint.Point, Points[0].Point);
                toLastPoint = XUtils.DistSqr(pathPoint.Point, Points[Points.Count - 1].Point);
                nearToStartEndEdgeSqr = 64.0f * 64.0f;
                skewedOffset = offsetDist * 2;
                // The sideways reach is twice offsetDist, scaled by the squared-distance ratio
                // within 64 units of either end. For example, offsetDist 16 gives 32, and a point
                // 32 units from the start keeps 1024/4096 = 0.25 of it, which is 8. When a point
                // is near both ends, both factors multiply.
                if (toLastPoint < nearToStartEndEdgeSqr)
                {
                    skewedOffset *= toLastPoint / nearToStartEndEdgeSqr;
                }
                if (toThisPoint < nearToStartEndEdgeSqr)
                {
                    skewedOffset *= toThisPoint / nearToStartEndEdgeSqr;
                }

                pp_i = Points[i];
                // Candidate offsets to either side come from this point's stored normal via
                // XUtils, scaled by skewedOffset.
                leftOfLineNormal = XUtils.GetLineNormalLeft(pp_i.Normal) * skewedOffset;
                rightOfLineNormal = XUtils.GetLineNormalRight(Points[i].Normal) * skewedOffset;
                heightCheckX = pathPoint.Point.x;
                heightCheckY = pathPoint.Point.y;
                // Each height is the pre-trim biome height plus the terrain generator's base
                // height, taken for the point itself and for both candidates.
                height = provider.GetPreTrimHeightAt(pathPoint.Point.x, pathPoint.Point.y) + RWG2.Rules.RWGRules.Instance.CurrentTerrainGenerator.BaseHeight;
                heightLeft = provider.GetPreTrimHeightAt(pathPoint.Point.x + leftOfLineNormal.x, pathPoint.Point.y + leftOfLineNormal.y) + RWG2.Rules.RWGRules.Instance.CurrentTerrainGenerator.BaseHeight;
                heightRight = provider.GetPreTrimHeightAt(pathPoint.Point.x + rightOfLineNormal.x, pathPoint.Point.y + rightOfLineNormal.y) + RWG2.Rules.RWGRules.Instance.CurrentTerrainGenerator.BaseHeight;
                // Squared distance from each candidate to the hub cell's closest edge, truncated
                // to int, then compared below against 128 squared.
                leftNearHub = (int)(parent.GetDistanceFromClosestEdgeSqr(pathPoint.Point + leftOfLineNormal));
                rightNearHub = (int)(parent.GetDistanceFromClosestEdgeSqr(pathPoint.Point + rightOfLineNormal));

                // A side replaces the current choice if it is above zero and lower, or if the
                // current height is below zero and the side is higher. It must also lie more than
                // 128 units from the hub edge. Right is tested against whatever left may have set,
                // so it wins only by beating that too.
                if ((heightLeft > 0 && heightLeft < height) || (heightLeft > height && height < 0))
                {
                    if (leftNearHub > 128 * 128)
                    {
                        height = heightLeft;
                        heightCheckX = pathPoint.Point.x + leftOfLineNormal.x;
                        heightCheckY = pathPoint.Point.y + leftOfLineNormal.y;
                    }
                }
                if ((heightRight > 0 && heightRight < height) || (heightRight > height && height < 0))
                {
                    if (rightNearHub > 128 * 128)
                    {
                        height = heightRight;
                        heightCheckX = pathPoint.Point.x + rightOfLineNormal.x;
                        heightCheckY = pathPoint.Point.y + rightOfLineNormal.y;
                    }
                }

                // Coordinates are truncated toward zero, so -2.7 becomes -2.
                finalPoint = new Vector2((int)heightCheckX, (int)heightCheckY);
                pathPoint2 = new PathPoint();
                pathPoint2.Parent = this;
                pathPoint2.Point = finalPoint;
                pathPoint2.Height = height;
                newPoints.Add(pathPoint2);
            }

            newPoints.Add(Points[Points.Count - 1]);
            Points.Clear();
            Points.AddRange(newPoints);
        }

        protected override void generatePointHeights()
        {
            // The start height comes from the hub node under the first point. If that position is
            // out of the cell's bounds, the biome pre-trim height is used instead.
            if (pointAHeight == -100.0f)
            {
                HubCell hubCell = parent;
                PathPoint pathPoint = Points[0];
                int X = (int)pathPoint.Point.x;
                pathPoint = Points[0];
                HubCell.HubPathNode hubNode = hubCell.GetHubPathNodeByWorldPos(X, (int)pathPoint.Point.y);
                if (hubNode.BlockedType != HubCell.BlockedType.OutOfBounds)
                {
                    pointAHeight = hubNode.Height;
                }
                else
                {
                    pointAHeight = RWGCore.Instance.biomeProvider.GetPreTrimHeightAt(Points[0].Point.x, Points[0].Point.y);
                }
            }
            if (pointBHeight == -100.0f)
            {
                HubCell hubCell = parent;
                PathPoint pathPoint = Points[Points.Count - 1];
                int X = (int)pathPoint.Point.x;
                pathPoint = Points[Points.Count - 1];
                HubCell.HubPathNode hubNode = hubCell.GetHubPathNodeByWorldPos(X, (int)pathPoint.Point.y);
                // An end inside the hub or on its edge sits 2 above the node height. Other
                // in-bounds ends use the node height, and out-of-bounds ends use the terrain
                // height.
                if (hubNode.BlockedType == HubCell.BlockedType.Hub || hubNode.BlockedType == HubCell.BlockedType.HubEdge)
                {
                    pointBHeight = hubNode.Height + 2;
                }
                else if (hubNode.BlockedType != HubCell.BlockedType.OutOfBounds)
                {
                    pointBHeight = hubNode.Height;
                }
                else
                {
                    pointBHeight = RWGCore.Instance.biomeProvider.GetPreTrimHeightAt(Points[Points.Count - 1].Point.x, Points[Points.Count - 1].Point.y);
                }
            }

            int i;
            PathPoint pp;
            int X2;
            float height;
            HubCell.HubPathNode hubNode2;
            float toStartPoint, toEndPoint, startEndConversionDistSqr;

            for (i = 0; i < Points.Count; i++)
            {
                pp = Points[i];
                X2 = (int)pp.Point.x;
                height = 0;
                hubNode2 = parent.GetHubPathNodeByWorldPos(X2, (int)pp.Point.y);
                if (hubNode2.BlockedType != HubCell.BlockedType.OutOfBounds)
                {
                    height = hubNode2.Height;
                }
                else
                {
                    height = RWGCore.Instance.biomeProvider.GetPreTrimHeightAt(pp.Point.x, pp.Point.y);
                }
                toStartPoint = XUtils.DistSqr(pp.Point, Points[0].Point);
                toEndPoint = XUtils.DistSqr(pp.Point, Points[Points.Count - 1].Point);
                startEndConversionDistSqr = 128.0f * 128.0f;
                // Points within 32 units of an end take that end's height fully. The end's pull
                // fades out once the squared distance minus 32² reaches 128², about 132 units. For
                // example, at 64 units from the start, (4096-1024)/16384 = 0.1875, so the height
                // moves 81.25% of the way to pointAHeight. The start is checked first and wins
                // when both ends are close.
                if ((toStartPoint - 32.0f * 32.0f) < startEndConversionDistSqr && pointAHeight > -100.0f)
                {
                    pp.Height = height + (pointAHeight - height) * (1.0f - Mathf.Clamp01((toStartPoint - 32.0f * 32.0f) / startEndConversionDistSqr));
                }
                else if ((toEndPoint - 32.0f * 32.0f) < startEndConversionDistSqr && pointBHeight > -100.0f)
                {
                    pp.Height = height + (pointBHeight - height) * (1.0f - Mathf.Clamp01((toEndPoint - 32.0f * 32.0f) / startEndConversionDistSqr));
                }
                else
                {
                    pp.Height = height;
                }

                // In the biome with this id, road heights below 2 are raised to 2.
                if (pp.Height < 2.0f && RWGCore.Instance.biomeProvider.GetBiomeId((int)pp.Point.x, (int)pp.Point.y) == 0b00000110)
                {
                    pp.Height = 2.0f;
                }

                // The final height, truncated to short, is stored back into the hub path node, so
                // later lookups of that node by world position return the road height.
                HubCell.HubPathNode hubPathNode = parent.GetHubPathNodeByWorldPos((int)pp.Point.x, (int)pp.Point.y);
                hubPathNode.Height = (short)pp.Height;
                parent.SetHubPathNodeByGridPos(hubPathNode, hubPathNode.IndexX, hubPathNode.IndexY);

                Points[i] = pp;
            }
        }

        public override bool CalculateTrimming(Vector2 _point, ref float trimAmount, ref float terrainHeight, ref float heightAdditive, bool calculateTrimming)
        {
            Vector2 lastPointOnLine = Vector2.zero;
            float lastPOLNormDist = 0.0f;
            PathPoint pointA = new PathPoint();
            PathPoint pointB = new PathPoint();
            // getPointDistance fills in pointA, pointB and the fraction along that segment. If
            // nothing matched, pointA and pointB stay as the default points created above.
            float closestPointOnPath = getPointDistance(_point, ref lastPointOnLine, ref lastPOLNormDist, ref pointA, ref pointB);

            float origTrimAmount = trimAmount;

            // Inside the radius, the ground becomes the road height less 1, clamped to 0..255, and
            // true is returned. With calculateTrimming false, only the true/false answer is
            // produced.
            if (closestPointOnPath < RadiusSqr)
            {
                if (calculateTrimming)
                {
                    float positionLerp;
                    // NaN means a zero-length segment made the fraction 0/0. The nearer end's
                    // height is used instead, and this case returns false.
                    if (float.IsNaN(lastPOLNormDist))
                    {
                        float distToA = XUtils.DistSqr(_point, pointA.Point);
                        float distToB = XUtils.DistSqr(_point, pointB.Point);

                        if (distToB < distToA)
                        {
                            terrainHeight = pointB.Height - 1.0f;
                        }
                        else
                        {
                            terrainHeight = pointA.Height - 1.0f;
                        }

                        terrainHeight = Mathf.Clamp(terrainHeight, 0.0f, 255.0f);
                        heightAdditive = -0.5f;
                        return false;
                    }
                    else
                    {
                        positionLerp = lastPOLNormDist;

                        // For example, pointA height 10, pointB height 20 and fraction 0.25 give
                        // 10 + 2.5 - 1 = 11.5.
                        terrainHeight = pointA.Height + (positionLerp * (pointB.Height - pointA.Height)) - 1.0f;
                        terrainHeight = Mathf.Clamp(terrainHeight, 0.0f, 255.0f);
                        heightAdditive = -0.5f;
                    }
                }
                return true;
            }
            else if (closestPointOnPath <= RadiusSqr + trimDistSqr)
            {
                if (calculateTrimming)
                {
                    // The blend weight is 0 at the radius and 1 at the band's outer edge. For
                    // example, RadiusSqr 64, trimDistSqr 256 and a distance of 128 give 0.25, so
                    // terrain 30 over a road height of 10 becomes 10 + 20 × 0.25 = 15.
                    float trimDistance = Mathf.Clamp((closestPointOnPath - RadiusSqr) / trimDistSqr, 0f, 1f);
                    trimAmount = trimDistance;

                    float pLerpedHeight = pointA.Height + (lastPOLNormDist * (pointB.Height - pointA.Height)) - 1.0f;
                    if (float.IsNaN(lastPOLNormDist))
                    {
                        float distToA = XUtils.DistSqr(_point, pointA.Point);
                        float distToB = XUtils.DistSqr(_point, pointB.Point);
                        if (distToB < distToA)
                        {
                            pLerpedHeight = pointB.Height - 1.0f;
                        }
                        else
                        {
                            pLerpedHeight = pointA.Height - 1.0f;
                        }
                    }
                    float heightDiff = terrainHeight - pLerpedHeight;
                    heightDiff *= trimAmount;
                    float reducedHeight = pLerpedHeight + heightDiff;
                    terrainHeight = reducedHeight;
                    // The caller's trimAmount is restored, so only terrainHeight and
                    // heightAdditive change in this band.
                    trimAmount = origTrimAmount;
                    heightAdditive = -0.5f;
                }
            }

            return false;
        }

        protected override float getPointDistance(Vector2 _point, ref Vector2 lastPointOnLine, ref float lastPOLNormDist, ref PathPoint pointA, ref PathPoint pointB)
        {
            float closestPointOnPath = 100000000.0f;
            Vector2 idealPoint = Vector2.zero;

            // The first pass checks only segments whose sub bounding box holds the point, so
            // SubBoundingBoxes needs one entry per segment. It returns on the first segment within
            // RadiusSqr, not necessarily the nearest.
            for (int i = 0; i < Points.Count - 1; i++)
            {
                if (SubBoundingBoxes[i].Contains(_point))
                {
                    PathPoint p0 = Points[i];
                    if (i + 1 == Points.Count) { break; }
                    PathPoint p1 = Points[i + 1];

                    float distanceToLine = GetPointToLineDistance(_point, p0.Point, p1.Point, p0.Normal, out idealPoint);
                    // A zero foot point is treated as no projection onto this segment, and the
                    // segment is skipped.
                    if (idealPoint == Vector2.zero) { continue; }
                    if (distanceToLine < closestPointOnPath)
                    {
                        pointA = p0;
                        pointB = p1;
                        lastPointOnLine = idealPoint;
                        // The fraction of the way from p0 to the foot point, clamped to 0..1;
                        // CalculateTrimming uses it to interpolate heights.
                        lastPOLNormDist = Mathf.Clamp(Vector2.Distance(lastPointOnLine, p0.Point) / Vector2.Distance(p1.Point, p0.Point), 0f, 1f);
                        closestPointOnPath = distanceToLine;
                        if (closestPointOnPath <= RadiusSqr)
                        {
                            return closestPointOnPath;
                        }
                    }
                }
            }

            // If no segment came within the radius, this falls back to the nearest vertex by
            // squared distance. The fraction is then 0 at p0 or 1 at p1. A vertex replaces the
            // first pass's result only when it is closer.
            if (closestPointOnPath > RadiusSqr)
            {
                for (int i = 0; i < Points.Count - 1; i++)
                {
                    PathPoint p0 = Points[i];
                    if (i + 1 == Points.Count) { break; }
                    float dist = closestPointOnPath;
                    PathPoint p1 = Points[i + 1];

                    dist = DistSqr(p0.Point, _point);
                    idealPoint = p0.Point;
                    float trueDist = DistSqr(p1.Point, _point);
                    if (dist > trueDist)
                    {
                        dist = trueDist;
                        idealPoint = p1.Point;
                    }
                    if (dist < closestPointOnPath)
                    {
                        pointA = p0;
                        pointB = p1;
                        lastPointOnLine = idealPoint;
                        lastPOLNormDist = Mathf.Clamp(Vector2.Distance(lastPointOnLine, p0.Point) / Vector2.Distance(p1.Point, p0.Point), 0f, 1f);
                        closestPointOnPath = dist;
                        if (closestPointOnPath <= RadiusSqr)
                        {
                            return closestPointOnPath;
                        }
                    }
                }
            }
            // With no match at all, the starting value of 100000000 is returned, placing the point
            // outside any radius and band smaller than that.
            return closestPointOnPath;
        }
    }
}
