/*
 * Routes a road across a hub's precomputed grid of path nodes. FindPathNode searches best-first
 * from the start cell and returns the tail of a chain linked back to the start, and GetPath turns
 * that chain into world points. The search stops on a cell already marked Road or HubEdge, or
 * within 1.5 node spacings of the end. Open nodes sit in MinHeap, a sorted linked list, and cells
 * are addressed x + y * Width. GetPath marks the cells it uses as Road, so each call changes the
 * grid seen by the next.
 */
using System.Collections.Generic;
using UnityEngine;
using RWG2.PathGenerators;
namespace RWG2.MathUtils
{
    public static class AStar
    {
        /// <summary>
        /// Cost is the squared step length: 1 for straight moves and 2 for diagonals.
        /// </summary>
        private class Neighbour
        {
            public Vector2 Offset;

            public int Cost;

            public Neighbour(int x, int y)
            {
                Offset = new Vector2(x, y);
                Cost = x * x + y * y;
            }
        }

        private static List<Neighbour> Neighbours = new List<Neighbour>(new Neighbour[8]
        {
            new Neighbour(-1, 1),
            new Neighbour(0, 1),
            new Neighbour(1, 1),
            new Neighbour(-1, 0),
            new Neighbour(1, 0),
            new Neighbour(-1, -1),
            new Neighbour(0, -1),
            new Neighbour(1, -1)
        });


        /// <summary>
        /// Generates a path from start (Vector2) to end (Vector2) through the preGenerated path nodes stored in the given HubPathNodeDataSet.
        /// </summary>
        public static List<Vector2> GetPath(HubCell.HubPathNodeDataset hubPathNodeDataset, Vector2 start, Vector2 end, HubCell hubCell, out bool pointBChanged)
        {
            List<Vector2> pathPoints = new List<Vector2>();
            pointBChanged = false;
            bool nodeFound = false;
            // Following next from nextNode leads back to the start cell.
            PathNode nextNode = FindPathNode(hubPathNodeDataset, start, end, out nodeFound);

            // Without a road hit, end is the last point. This covers both a search that stopped
            // near end and a failed one; a failure yields just [start, end].
            if (!nodeFound)
                pathPoints.Add(end);
            else
            {
                // The road cell's centre is swapped for the nearest point on any of the cell's
                // existing paths. A squared distance of 1e8 or more never wins, so the centre is
                // kept in that case.
                pointBChanged = true;
                if (nextNode != null)
                {
                    var nextPos = hubPathNodeDataset.HubPathNodes[(int)(nextNode.position.x + nextNode.position.y * hubPathNodeDataset.Width)].Area.center;
                    var minDist = 100000000f;
                    
                    for (int path = 0; path < hubCell.Paths.Count; path++)
                    {
                        for (int p = 0; p < hubCell.Paths[path].Points.Count; p++)
                        {                          
                            var distSqr = XUtils.DistSqr(hubCell.Paths[path].Points[p].Point, hubPathNodeDataset.HubPathNodes[(int)(nextNode.position.x + nextNode.position.y * hubPathNodeDataset.Width)].Area.center);
                            if (distSqr < minDist)
                            {
                                nextPos = hubCell.Paths[path].Points[p].Point;
                                minDist = distSqr;
                            }
                        }
                    }
                    pathPoints.Add(nextPos);
                }
            }

            // The chain's first node is already covered by the point added above.
            if (nextNode != null)
                nextNode = nextNode.next;

            for (; nextNode != null; nextNode = nextNode.next)
            {
                // The last chain node is the start cell, added separately, so only nodes with a
                // parent are added. Each is marked Road so later searches can stop on this route.
                if (nextNode.next != null)
                {
                    pathPoints.Add(hubPathNodeDataset.HubPathNodes[(int)(nextNode.position.x + nextNode.position.y * hubPathNodeDataset.Width)].Area.center);
                    hubPathNodeDataset.HubPathNodes[(int)(nextNode.position.x + nextNode.position.y * hubPathNodeDataset.Width)].BlockedType = HubCell.BlockedType.Road;
                }
            }

            pathPoints.Add(start);
            // Points were gathered end first; reversing orders them start to end.
            pathPoints.Reverse();
            return pathPoints;
        }

        /// <summary>
        /// Returns null if start or end lies in no node, an index is out of range, or the queue
        /// empties. reachedRoad is true only when the search stops on a road or hub edge.
        /// </summary>
        private static PathNode FindPathNode(HubCell.HubPathNodeDataset dataset, Vector2 start, Vector2 end, out bool reachedRoad)
        {
            reachedRoad = false;
            bool startFound = false;
            bool endFound = false;
            int index;
            // The first node whose area contains each point is used, and the scan stops once both
            // are found.
            for (index = 0; index < dataset.HubPathNodes.Length; index++)
            {
                if (!startFound && dataset.HubPathNodes[index].Area.Contains(start, true))
                {
                    start = new Vector2(dataset.HubPathNodes[index].IndexX, dataset.HubPathNodes[index].IndexY);
                    startFound = true;
                }
                if (!endFound && dataset.HubPathNodes[index].Area.Contains(end, true))
                {
                    end = new Vector2(dataset.HubPathNodes[index].IndexX, dataset.HubPathNodes[index].IndexY);
                    endFound = true;
                }
                if (startFound && endFound)
                {
                    break;
                }
            }
            if (!startFound)
            {
                return null;
            }
            PathNode rootNode = new PathNode(start, 0, 0, null); // 0 = pathCost
            MinHeap openList = new MinHeap(); // Path Cost Optimized

            openList.Add(rootNode);
            int width = dataset.Width;
            int height = dataset.Height;
            int startIndex = (int)(start.x + start.y * width);
            int endIndex = (int)(end.x + end.y * width);

            if (startIndex < 0 || startIndex > width * height)
            {
                return null;
            }
            if (!endFound || endIndex < 0 || endIndex >= width * height)
            {
                return null;
            }

            // Cells are closed when first queued, so each cell keeps the first route found to it.
            bool[] closedList = new bool[width * height];
            closedList[(int)(start.x + start.y * width)] = true;

            while (openList.HasNext())
            {
                PathNode currentNode = openList.ExtractFirst();
                int currentIndex = (int)(currentNode.position.x + currentNode.position.y * width);
                if (currentIndex < 0 || currentIndex > closedList.Length)
                {
                    continue;
                }
                // The start cell is exempt, or a start on a road would end the search at once.
                if (currentIndex != startIndex)
                {
                    if (dataset.HubPathNodes[currentIndex].BlockedType == HubCell.BlockedType.Road || dataset.HubPathNodes[currentIndex].BlockedType == HubCell.BlockedType.HubEdge) // might cause issues with Hub edge being seen as path node
                    {
                        reachedRoad = true;
                        return currentNode;
                    }
                }

                // Near the end, a node at the end cell is chained on and returned without setting
                // reachedRoad.
                if (UnityEngine.Vector2.Distance(dataset.HubPathNodes[currentIndex].Area.center, dataset.HubPathNodes[endIndex].Area.center) < dataset.HubPathNodeDistance * 1.5f)
                {
                    return new PathNode(end, currentNode.pathCost + 1, currentNode.cost + 1, currentNode);
                }
                var navigableNeighbours = Neighbours;
                for (var navigableNeighbourIndex = 0; navigableNeighbourIndex < navigableNeighbours.Count; ++navigableNeighbourIndex)
                {
                    Neighbour navigableNeghbour = navigableNeighbours[navigableNeighbourIndex];
                    var neighbour = currentNode.position + navigableNeghbour.Offset;
                    int nextIndex = (int)(neighbour.x + neighbour.y * width);

                    // The x check keeps side moves from wrapping onto the next row; the index
                    // check catches rows off the grid.
                    if (neighbour.x < 0 || neighbour.x >= width)
                    {
                        continue;
                    }

                    if (nextIndex < 0 || nextIndex >= closedList.Length)
                    {
                        continue;
                    }

                    // OutOfBounds and Hub cells are closed without being queued, so no route
                    // enters them.
                    if (dataset.HubPathNodes[nextIndex].BlockedType == HubCell.BlockedType.OutOfBounds || dataset.HubPathNodes[nextIndex].BlockedType == HubCell.BlockedType.Hub)
                    {
                        closedList[nextIndex] = true;
                    }
                    else
                    {
                        int currentHeight = dataset.HubPathNodes[currentIndex].Height;
                        int nextHeight = dataset.HubPathNodes[nextIndex].Height;
                        float HeightDifference = currentHeight - nextHeight;
                        HeightDifference = Mathf.Abs(HeightDifference);

                        // The height penalty is |difference|, times 30 when the next cell is below
                        // 0. It drops back to plain when climbing from a cell below 0, and becomes
                        // times 40 when the step exceeds half the node spacing; later rules
                        // override earlier ones. Example: 2 to -3 with spacing 8 gives 5 > 4, so
                        // 200.
                        int d3 = nextHeight >= 0 ? (int)HeightDifference : (int)HeightDifference * 30;

                        //Second optional check given the hilly nature of the terrain generation
                        //** Path trys to avoid hills 
                        if (currentHeight < 0 && nextHeight > currentHeight)
                        {
                            d3 = (int)HeightDifference;
                        }

                        //** Path trys to avoid paths that differ extremly in height
                        if (HeightDifference > dataset.HubPathNodeDistance * 0.5f)
                        {
                            d3 = (int)HeightDifference * 40;
                        }

                        d3 += dataset.HubPathNodes[nextIndex].Cost;

                        if (!closedList[nextIndex])
                        {
                            closedList[nextIndex] = true;
                            var calculatedSqrDist = (neighbour - end).sqrMagnitude;
                            // Priority is pathCost plus the squared grid distance to end. Example:
                            // pathCost 10, a diagonal step (2), penalty 3 and cell Cost 0 give 15;
                            // an offset of (4,3) from end makes the priority 40.
                            int newCost = currentNode.pathCost + navigableNeghbour.Cost + d3;
                            int nextCost = newCost + (int)calculatedSqrDist;
                            PathNode nextNode = new PathNode(neighbour, nextCost, newCost, currentNode);
                            openList.Add(nextNode);
                        }
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// next points to the node this one was reached from.
    /// </summary>
    public class PathNode
    {
        public PathNode(Vector2 position, int cost, int pathCost, PathNode next)
        {
            this.position = position;
            this.cost = cost;
            this.pathCost = pathCost;
            this.next = next;
        }

        public Vector2 position;

        /// <summary>
        /// Priority that MinHeap orders by, distinct from the accumulated pathCost.
        /// </summary>
        public int cost;

        public int pathCost;

        public PathNode next;

        /// <summary>
        /// Link inside MinHeap's list, separate from the route link next.
        /// </summary>
        public PathNode nextListElem;
    }

    // Min priority goal first
    public class MinHeap
    {
        /// <summary>
        /// Head of a singly linked list kept in ascending cost order.
        /// </summary>
        private PathNode first;
        public MinHeap()
        {
        }
        public bool HasNext()
        {
            return !(first == null);
        }
        /// <summary>
        /// Each insertion walks the list, costing up to its length. A new item goes before existing
        /// items of equal cost, so among equals the newest comes out first.
        /// </summary>
        public void Add(PathNode item)
        {
            if (first == null)
            {
                first = item;
                return;
            }
            if (item.cost <= first.cost)
            {
                item.nextListElem = first;
                first = item;
                return;
            }
            PathNode currNode = first;
            while (currNode.nextListElem != null && currNode.nextListElem.cost < item.cost)
            {
                currNode = currNode.nextListElem;
            }
            item.nextListElem = currNode.nextListElem;
            currNode.nextListElem = item;
        }
        /// <summary>
        /// The list must not be empty: with first null the next line throws NullReferenceException,
        /// so check HasNext first.
        /// </summary>
        public PathNode ExtractFirst()
        {
            PathNode node = first;
            first = first.nextListElem;
            return node;
        }
    }
}
