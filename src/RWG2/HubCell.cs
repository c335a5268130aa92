/*
 * Builds and keeps the generated content of one world grid cell: its Voronoi border, the exits on
 * long border edges, an optional hub, roads, wilderness prefab lots, spawn points and caves. The
 * constructor picks the cell, hub and wilderness rules. GenerateVoronoiGraph must run before
 * GenerateDetails, because GenerateDetails works from the ordered edges and the exits that it
 * computes. GenerateDetails then builds the node grid, the hub, the roads, the spawn points, the
 * wilderness prefabs and the caves, in that order. For each chunk, CalculateChunkDetails copies
 * the nearby lots, paths and caves into prunedLots, currentPaths and currentCaves, and the
 * trimming and cave queries read those lists. Write and Read store everything except the graph,
 * and put a one-byte type tag before each polymorphic item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalviRix.Mathematics;
using RWG2.HubGenerators;
using RWG2.MathUtils;
using RWG2.PathGenerators;
using RWG2.Rules;
using UnityEngine;
namespace RWG2
{
    /// <summary>
    /// Most members read shared lists (edges, exits, Paths, lots, cellSpawnPoints) that earlier
    /// steps fill, so results depend on the order in which the generation and chunk methods were
    /// called.
    /// </summary>
    public class HubCell
    {
        /// <summary>
        /// The field starts at zero, so the constructor's `seed += seed + hash` leaves it equal to
        /// the stable hash of the grid position text. Every run therefore gives a cell at the same
        /// position the same seed, and the per-cell random helpers mix this seed in.
        /// </summary>
        private int seed;
        /// <summary>
        /// Integer coordinates of this cell in the world grid, also used to check whether world
        /// points fall inside this cell.
        /// </summary>
        public Vector2i GridPos;
        /// <summary>
        /// Site offset in grid units. ProcessEdges compares it for exact equality with Voronoi site
        /// data to find this cell's own edges.
        /// </summary>
        public Vector2 Center;
        /// <summary>
        /// Center scaled by the ruleset's CellSize, so it is in world units; distance-to-origin
        /// cutoffs and default road targets use it.
        /// </summary>
        public Vector2 CenterInWorld;

        /// <summary>
        /// GenerateDetails compares HubRule.HubType against city, rural and town. default_hub
        /// matches none of those branches, so it builds a hub only through a hub layout.
        /// </summary>
        public enum BiomeCellType
        {
            default_hub,
            city,
            rural,
            town
        }

        /// <summary>
        /// Classifies each node of the hub path grid. AddWildernessPrefabs places a prefab only
        /// where the node and its surroundings are None.
        /// </summary>
        public enum BlockedType : byte
        {
            None,
            Road,
            Lot,
            Hub,
            Water,
            OutOfBounds,
            HubEdge
        }

        /// <summary>
        /// Tag byte written before the hub generator data. Its numeric values are what is stored,
        /// so reordering the members changes how saved data is read back.
        /// </summary>
        public enum HubClassType : byte
        {
            None,
            HubCity,
            HubTown,
            HubRural,
            HubCustom
        }

        /// <summary>
        /// Tag byte written before each path. Read maps None and unknown values to a plain
        /// PathAbstract.
        /// </summary>
        public enum PathClassType : byte
        {
            None,
            PathHighway,
            PathStreet,
            PathFoot
        }

        /// <summary>
        /// One Voronoi border segment between this cell and a neighbour, converted to world units
        /// and truncated to integers by ProcessEdges.
        /// </summary>
        public struct Edge
        {
            /// <summary>
            /// After ProcessEdges, LeftPoint holds this cell's own site and RightPoint the
            /// neighbour's site, both scaled by CellSize.
            /// </summary>
            public Vector2i LeftPoint;
            public Vector2i RightPoint;
            /// <summary>
            /// The two Voronoi vertices at the ends of the shared border. The chaining in
            /// ProcessEdges can swap them so that each edge's PointB meets the next edge's PointA.
            /// </summary>
            public Vector2i PointA;
            public Vector2i PointB;
            /// <summary>
            /// Integer average of the two sites and the two vertices.
            /// </summary>
            public Vector2i MidPoint;
            /// <summary>
            /// Equals MidPoint unless that average lies beyond both vertices, in which case
            /// ProcessEdges snaps it to PointA or PointB. SetEdgeMidpoints only turns unsnapped
            /// points into exits.
            /// </summary>
            public Vector2i RoadMidPoint;
            /// <summary>
            /// Both are squared lengths: site to site, and vertex to vertex.
            /// </summary>
            public float LRDistance, ABDistance;
        }

        /// <summary>
        /// Result of GetPathInfoFromPoint, describing the nearest path segment found for a point.
        /// </summary>
        public struct PathInfo
        {
            /// <summary>
            /// True only when some segment gave a distance below the starting value of 1000000.
            /// </summary>
            public bool HasData;
            public PathAbstract path;
            public bool isOnPath;
            /// <summary>
            /// Squared distance to the best segment, or to one of its endpoints when the point
            /// projects outside the segment.
            /// </summary>
            public float distance;
            public Vector2 lastPointOnLine;
            /// <summary>
            /// Ratio of squared lengths from point A to the projected point and from A to B,
            /// clamped to 0..1. It is NaN when A and B coincide.
            /// </summary>
            public float lastPointOnLineNormalizedDistance;
            public PathPoint pathPointA;
            public int pathPointAIndex;
            public PathPoint pathPointB;
            public int pathPointBIndex;
            /// <summary>
            /// Sign test from ZeroCrossProduct of the projected point and the query point, both
            /// taken as vectors from the world origin.
            /// </summary>
            public bool pointIsOnRight;
            public bool pointIsOnPointA;
            public bool pointIsOnPointB;
        }

        public struct Exit
        {
            public Vector2 Point;
            public bool Used;
        }

        /// <summary>
        /// Voronoi graph of the 25 sites in the 5x5 block around this cell, in grid units.
        /// GenerateVoronoiGraph creates it, and ProcessEdges, GetClosestEdge and IsPointInPoly read
        /// it.
        /// </summary>
        public VoronoiGraph LocalGraph;

        /// <summary>
        /// Every path of the cell: hub roads, highways from exits, and driveways. Serialized by
        /// Write, and searched by several nearest-point queries.
        /// </summary>
        public List<PathAbstract> Paths = new List<PathAbstract>();
        /// <summary>
        /// All caves of the cell. attachCavesFromSectors copies the ones near a chunk into
        /// currentCaves.
        /// </summary>
        public List<CaveAbstract> caves = new List<CaveAbstract>();
        /// <summary>
        /// All lots of the cell, from the hub generator and from wilderness prefabs.
        /// </summary>
        public List<Lot> lots = new List<Lot>();
        /// <summary>
        /// Lots near the chunk from the last CalculateChunkDetails call. GetLots, IsPointOnLot,
        /// GetBlockValueOnLot, GetDistanceFromLot and AdjustLotTrimming all read this subset
        /// instead of lots.
        /// </summary>
        private List<Lot> prunedLots = new List<Lot>();
        /// <summary>
        /// After ProcessEdges, this is the chained list of border edges in world units.
        /// </summary>
        private List<Edge> edges = new List<Edge>();
        /// <summary>
        /// Site offsets of the inner 3x3 block, this cell included, used to look up neighbouring
        /// cells.
        /// </summary>
        private List<Vector2> neighborCenters = new List<Vector2>();
        /// <summary>
        /// Exit points on the border: unsnapped RoadMidPoints of long edges, longest edge first.
        /// </summary>
        private List<Vector2i> exits = new List<Vector2i>();
        /// <summary>
        /// Maps each exit point to the edge it came from. AddRoadToNeighbor uses it to orient a
        /// road across the border.
        /// </summary>
        private Dictionary<Vector2i, Edge> exitToEdgeMap = new Dictionary<Vector2i, Edge>();
        /// <summary>
        /// Created from the cell seed and handed to the hub generators.
        /// </summary>
        private RNG rng;

        /// <summary>
        /// Null when no hub was built, including when a generator was discarded because its Height
        /// reached 220. Callers check it before using BoundingBox.
        /// </summary>
        public HGAbstract HubGenerator;
        public Ruleset Ruleset;
        public CellRule CellRule;
        public HubRule HubRule;
        public WildernessRule WildernessRule;

        /// <summary>
        /// Caves overlapping the current chunk, set by attachCavesFromSectors and read by
        /// CalculateCaves and GetCavesTopDown.
        /// </summary>
        public List<CaveAbstract> currentCaves = new List<CaveAbstract>();
        /// <summary>
        /// Paths whose sub bounding boxes overlap the current chunk, plus footpaths. A path can
        /// appear more than once.
        /// </summary>
        public List<PathAbstract> currentPaths = new List<PathAbstract>();

        /// <summary>
        /// AddWildernessPrefabs fills Lot.Type with Enum.Parse on the prefab's type string, so that
        /// string must exactly match a member name or Parse throws.
        /// </summary>
        public enum LotType
        {
            None,
            CityBlock,
            Residential,
            Commercial,
            Industrial,
            Farm,
            Government,
            Any
        }

        /// <summary>
        /// Lot.Read chooses how to place a prefab based on this value.
        /// </summary>
        public enum TownshipType
        {
            None,
            City,
            Town,
            Rural,
            Wilderness,
            Any
        }

        public struct CaveCutoutInfo
        {
            public CaveAbstract cave;
            public int SegmentIndex;
        }

        /// <summary>
        /// One square cell of the hub path grid, HubPathNodeDistance units wide. Because it is a
        /// struct, lookups return copies.
        /// </summary>
        public struct HubPathNode
        {
            public Rect Area;
            /// <summary>
            /// Pre-trim terrain height rounded to a short. Negative values are classed as water.
            /// </summary>
            public short Height;
            public int IndexX;
            public int IndexY;
            public BlockedType BlockedType;
            public int Cost;
        }

        /// <summary>
        /// Flat, row-major node grid for the cell's bounding box. Node (x, y) is stored at index x
        /// + y * Width.
        /// </summary>
        public struct HubPathNodeDataset
        {
            /// <summary>
            /// Holds Width * Height nodes. Slots that the fill loop does not reach keep default
            /// values: BlockedType None, Height 0.
            /// </summary>
            public HubPathNode[] HubPathNodes;
            public Rect Area;
            public int Width, Height;
            public int HubPathNodeDistance;
        }

        /// <summary>
        /// Written as the first byte by Write. Read parses the rest only when this byte is above
        /// zero.
        /// </summary>
        public const byte Version = 1;
        /// <summary>
        /// Side length in world units of each hub path node, and the step used when walking a lot's
        /// area through the grid.
        /// </summary>
        public const int HubPathNodeDistance = 20;

        /// <summary>
        /// The early returns leave CellRule, WildernessRule or HubRule null. AddCaves and
        /// AddWildernessPrefabs test their own rule for null, and GenerateDetails skips the hub
        /// when HubRule is null.
        /// </summary>
        public HubCell(Vector2i _gridPos)
        {
            GridPos = _gridPos;
            Center = RWGCore.Instance.GetHubCellCenterOffset(GridPos);
            // Stable string hash, so the same grid position produces the same number in every run.
            seed += seed + new Vector2(GridPos.x, GridPos.y).ToString().GetStableHashCode();
            // The same seed gives the same RNG, so hub layouts repeat for a cell.
            rng = new RNG(seed);

            var ruleset = RWGRules.Instance.CurrentRuleset;
            if (ruleset == null)
            {
                Log.Out("Error, ruleset null");
                // Without a ruleset the center is scaled by a fixed 1200, and the cell gets no
                // rules at all.
                CenterInWorld = Center * 1200;
                return;
            }

            // World position of the site, for example Center (2.5, 1.0) with CellSize 1200 gives
            // (3000, 1200).
            CenterInWorld = Center * ruleset.CellSize;
            // The cell rule is chosen by grid position, while the wilderness and hub rules below
            // are chosen by world position.
            CellRule = ruleset.GetRandomCellRule(GridPos);

            if (CellRule == null)
            {
                Log.Out("No Cell Rule for cell in list?!");
                return;
            }
            WildernessRule = CellRule.GetRandomWildernessRule(CenterInWorld);
            HubRule = CellRule.GetRandomHubRule(CenterInWorld);

            if (HubRule == null)
            {
                Log.Out("No Hub Rule for cell in list?!");
            }
        }

        /// <summary>
        /// Stream layout: version byte, hub flag, [hub tag, hub data], lot count and lots, path
        /// count and (tag, path) pairs, spawn point count and x/y floats, cave count and (tag,
        /// cave) pairs. Read consumes exactly this order, so both methods must change together.
        /// </summary>
        public void Write(BinaryWriter _bw)
        {
            _bw.Write(Version);
            bool hasHubGenerator = HubGenerator != null;
            _bw.Write(hasHubGenerator);

            if (hasHubGenerator)
            {
                if (HubGenerator is HGCity)
                {
                    _bw.Write((byte)HubClassType.HubCity);
                }
                else if (HubGenerator is HGTown)
                {
                    _bw.Write((byte)HubClassType.HubTown);
                }
                else if (HubGenerator is HGRural)
                {
                    _bw.Write((byte)HubClassType.HubRural);
                }
                else if (HubGenerator is HGHubLayout)
                {
                    _bw.Write((byte)HubClassType.HubCustom);
                }
                else
                {
                    _bw.Write((byte)HubClassType.None);
                }
                // Each generator writes its own payload after the tag, and Read calls the matching
                // Read on a fresh instance of the type named by the tag.
                HubGenerator.Write(_bw);
            }

            // The full lots list is written, not the per-chunk prunedLots subset.
            _bw.Write(lots.Count);
            for (int i = 0; i < lots.Count; i++)
            {
                lots[i].Write(_bw);
            }

            _bw.Write(Paths.Count);
            for (int i = 0; i < Paths.Count; i++)
            {
                // A path that matches none of these type checks is tagged None and is rebuilt as a
                // plain PathAbstract when read.
                if (Paths[i] is PathFoot)
                {
                    _bw.Write((byte)PathClassType.PathFoot);
                }
                else if (Paths[i] is PathStreet)
                {
                    _bw.Write((byte)PathClassType.PathStreet);
                }
                else if (Paths[i] is PathHighway)
                {
                    _bw.Write((byte)PathClassType.PathHighway);
                }
                else
                {
                    _bw.Write((byte)PathClassType.None);
                }
                Paths[i].Write(_bw);
            }

            // cellSpawnPoints exists only after GenerateCellSpawnPoints or Read has run, so Write
            // needs one of them to have happened first.
            _bw.Write(cellSpawnPoints.Count);
            for (int i = 0; i < cellSpawnPoints.Count; i++)
            {
                _bw.Write(cellSpawnPoints[i].x);
                _bw.Write(cellSpawnPoints[i].y);
            }

            // Cave tags reuse CaveAbstract.CaveType. An unmatched cave type is tagged None and
            // read back as a base CaveAbstract.
            _bw.Write(caves.Count);
            for (int i = 0; i < caves.Count; i++)
            {
                if (caves[i] is PathCave)
                {
                    _bw.Write((byte)CaveAbstract.CaveType.PathCave);
                }
                else if (caves[i] is PathCaveY)
                {
                    _bw.Write((byte)CaveAbstract.CaveType.PathCaveY);
                }
                else if (caves[i] is CaveGrotto)
                {
                    _bw.Write((byte)CaveAbstract.CaveType.CaveGrotto);
                }
                else if (caves[i] is PathGrottoEntry)
                {
                    _bw.Write((byte)CaveAbstract.CaveType.PathGrottoEntry);
                }
                else
                {
                    _bw.Write((byte)CaveAbstract.CaveType.None);
                }
                caves[i].Write(_bw);
            }
        }

        /// <summary>
        /// Replaces the hub generator, lots, paths, spawn points and caves with the stored data. A
        /// version byte of zero reads nothing more and leaves every list as it was.
        /// </summary>
        public void Read(BinaryReader _br)
        {
            // The byte is widened to an int. Version 1 is the only value Write produces.
            int version = _br.ReadByte();
            if (version > 0)
            {
                bool hasHubGenerator = _br.ReadBoolean();
                if (hasHubGenerator)
                {
                    HubClassType hubclass = (HubClassType)_br.ReadByte();
                    switch (hubclass)
                    {
                        case HubClassType.HubCity:
                            HubGenerator = new HGCity();
                            break;
                        case HubClassType.HubTown:
                            HubGenerator = new HGTown();
                            break;
                        case HubClassType.HubRural:
                            HubGenerator = new HGRural();
                            break;
                        case HubClassType.HubCustom:
                            HubGenerator = new HGHubLayout();
                            break;
                        default:
                            HubGenerator = new HGAbstract();
                            break;
                    }

                    HubGenerator.Read(_br);
                }

                int lotCount = _br.ReadInt32();
                // Any lots already present are dropped before the stored lots are loaded.
                lots.Clear();
                for (int i = 0; i < lotCount; i++)
                {
                    Lot l = new Lot();
                    l.Read(_br);
                    lots.Add(l);
                }

                int pathCount = _br.ReadInt32();
                Paths.Clear();
                for (int i = 0; i < pathCount; i++)
                {
                    var _type = (PathClassType)_br.ReadByte();
                    switch (_type)
                    {
                        case PathClassType.PathFoot:
                            var _foot = new PathFoot();

                            // Each restored path gets this cell as parent before its own Read is
                            // called.
                            _foot.parent = this;

                            _foot.Read(_br);
                            Paths.Add(_foot);
                            break;
                        case PathClassType.PathStreet:
                            var _street = new PathStreet();
                            _street.parent = this;

                            _street.Read(_br);
                            Paths.Add(_street);
                            break;
                        case PathClassType.PathHighway:
                            var _highway = new PathHighway();
                            _highway.parent = this;

                            _highway.Read(_br);
                            Paths.Add(_highway);

                            break;
                        default:
                            var _path = new PathAbstract();
                            _path.parent = this;
                            _path.Read(_br);
                            Paths.Add(_path);
                            break;
                    }
                }
                // Spawn points are read back in stored order, so the shuffled order from
                // generation is kept.
                var nCount = _br.ReadInt32();
                cellSpawnPoints = new List<Vector2>();
                for (int i = 0; i < nCount; i++)
                {
                    // C# evaluates arguments left to right, so x is read before y, matching the
                    // order Write used.
                    cellSpawnPoints.Add(new Vector2(_br.ReadSingle(), _br.ReadSingle()));
                }
                int caveCount = _br.ReadInt32();
                caves = new List<CaveAbstract>();
                for (int i = 0; i < caveCount; i++)
                {
                    var _type = (CaveAbstract.CaveType)_br.ReadByte();
                    // None and unknown tags keep this base instance, which then reads its data
                    // like any other cave.
                    CaveAbstract _path = new CaveAbstract();
                    switch (_type)
                    {
                        case CaveAbstract.CaveType.PathGrottoEntry:
                            _path = new PathGrottoEntry();
                            break;
                        case CaveAbstract.CaveType.CaveGrotto:
                            _path = new CaveGrotto();
                            break;
                        case CaveAbstract.CaveType.PathCaveY:
                            _path = new PathCaveY();
                            break;
                        case CaveAbstract.CaveType.PathCave:
                            _path = new PathCave();
                            break;
                        default:
                            break;
                    }

                    _path.Read(_br);
                    caves.Add(_path);
                }
            }
        }

        /// <summary>
        /// Adds the 25 site offsets of the 5x5 block around GridPos to the graph, and keeps the
        /// inner 3x3 block as neighbour centers. ProcessEdges has to run before SetEdgeMidpoints,
        /// because exits are taken from the edges it builds.
        /// </summary>
        public void GenerateVoronoiGraph(int seed)
        {
            neighborCenters = new List<Vector2>();
            List<Vector> points = new List<Vector>();
            // For GridPos (3, 4), j runs 2..6 and i runs 1..5, giving 25 sites. The inner test
            // keeps i 2..4 and j 3..5, giving 9 neighbour centers.
            for (int j = GridPos.y - 2; j <= GridPos.y + 2; j++)
            {
                for (int i = GridPos.x - 2; i <= GridPos.x + 2; i++)
                {
                    var _neighborOffset = RWGCore.Instance.GetHubCellCenterOffset(new Vector2i(i, j));
                    if (i >= GridPos.x - 1 && i <= GridPos.x + 1 && j >= GridPos.y - 1 && j <= GridPos.y + 1)
                    {
                        neighborCenters.Add(_neighborOffset);
                    }

                    // The outer ring of sites closes the polygons of the center cell and its
                    // direct neighbours, so the center cell's border edges have finite vertices.
                    points.Add(new Vector(_neighborOffset));
                }
            }

            // The graph is built in grid units, and ProcessEdges scales it to world units.
            LocalGraph = Fortune.ComputeVoronoiGraph(points);

            ProcessEdges();
            SetEdgeMidpoints();
        }

        /// <summary>
        /// Overlays the cell's bounding box with a grid of HubPathNodeDistance squares. Each node
        /// is marked OutOfBounds, Water or Hub, or left None, for use by the prefab placement.
        /// </summary>
        public void GenerateHubPathNodes()
        {
            HubPathNodeData = new HubPathNodeDataset();

            // The sentinels are replaced by the first edge's vertex, because every edge adds its
            // PointA to the min/max.
            float minX = 1000000f, minY = 1000000f, maxX = -1000000f, maxY = -1000000f;

            // Only PointA is read. In the chained edge list, each edge's PointB is the next edge's
            // PointA, so every vertex is still covered.
            for (int i = 0; i < edges.Count; i++)
            {
                minX = Mathf.Min(minX, edges[i].PointA.x);
                minY = Mathf.Min(minY, edges[i].PointA.y);
                maxX = Mathf.Max(maxX, edges[i].PointA.x);
                maxY = Mathf.Max(maxY, edges[i].PointA.y);
            }

            var xStart = Mathf.FloorToInt(minX);
            var yStart = Mathf.FloorToInt(minY);
            var xEnd = Mathf.FloorToInt(maxX);
            var yEnd = Mathf.FloorToInt(maxY);

            HubPathNodeData.HubPathNodeDistance = HubPathNodeDistance;
            // Example: minX 100 and maxX 455 give ceil(355 / 20) = 18 columns. The loop below also
            // steps x = 100, 120, ..., 440, which is 18 columns, so the indices fit the array.
            HubPathNodeData.Width = Mathf.CeilToInt(Mathf.Abs(xEnd - xStart) / (float)HubPathNodeDistance);
            HubPathNodeData.Height = Mathf.CeilToInt(Mathf.Abs(yEnd - yStart) / (float)HubPathNodeDistance);
            HubPathNodeData.Area = new Rect(new Vector2(xStart, yStart), new Vector2(HubPathNodeData.Width * HubPathNodeDistance, HubPathNodeData.Height * HubPathNodeDistance));
            HubPathNodeData.HubPathNodes = new HubPathNode[HubPathNodeData.Width * HubPathNodeData.Height];

            // Nodes are addressed by their min corner, starting at the floored min vertex.
            for (int x = xStart, indexx = 0; x < xEnd; x += HubPathNodeDistance, indexx++)
            {
                for (int y = yStart, indexy = 0; y < yEnd; y += HubPathNodeDistance, indexy++)
                {
                    HubPathNode hpn = new HubPathNode();
                    hpn.Area = new Rect(new Vector2(x, y), Vector2.one * HubPathNodeDistance);
                    // Terrain is sampled only at the node's min corner, not at its center.
                    hpn.Height = (short)Mathf.RoundToInt(RWGCore.Instance.biomeProvider.GetPreTrimHeightAt(x, y));
                    hpn.IndexX = indexx;
                    hpn.IndexY = indexy;

                    // A node whose corner lies in another grid cell is excluded even when it is
                    // inside the bounding box, because Voronoi cells are not rectangles.
                    if (RWGCore.Instance.WorldPosToGridPos(new Vector2(x, y)) != GridPos)
                    {
                        hpn.BlockedType = BlockedType.OutOfBounds;
                    }
                    else if (hpn.Height < 0)
                    {
                        hpn.BlockedType = BlockedType.Water;
                    }
                    else
                    {
                        // With a hub, only nodes overlapping its bounding box are marked. All
                        // other nodes keep the struct default, which is None.
                        if (HubGenerator != null)
                        {
                            if (hpn.Area.Overlaps(HubGenerator.BoundingBox))
                            {
                                hpn.BlockedType = BlockedType.Hub;
                            }
                        }
                        else
                        {
                            if (hpn.BlockedType != BlockedType.OutOfBounds)
                                hpn.BlockedType = BlockedType.None;
                        }
                    }

                    // Row-major: node (3, 2) in an 18-wide grid is stored at 3 + 2 * 18 = 39.
                    HubPathNodeData.HubPathNodes[indexx + indexy * HubPathNodeData.Width] = hpn;
                }
            }
        }

        /// <summary>
        /// Creates all content of the cell. The order matters: the node grid, then the hub and its
        /// paths and lots, then highways from the exits, then spawn points, which avoid the hub and
        /// edges, then wilderness prefabs and caves, which both size their counts from the spawn
        /// points.
        /// </summary>
        public void GenerateDetails()
        {
            // Squared distance of the truncated world center from the origin. For example, (3000,
            // 4000) gives 25,000,000, so a MaxGenDistSqr of 16,000,000 drops the hub.
            int sqrCenter = (int)CenterInWorld.x * (int)CenterInWorld.x + (int)CenterInWorld.y * (int)CenterInWorld.y;
            // A MaxGenDistSqr of zero or less turns the distance cutoff off.
            if (Rules.RWGRules.Instance.CurrentRuleset.MaxGenDistSqr > 0)
            {
                if (sqrCenter >= Rules.RWGRules.Instance.CurrentRuleset.MaxGenDistSqr)
                {
                    HubRule = null;
                }
            }
            var pathRadius = CellRule.PathRadius;
            var pathMaterial = CellRule.PathMaterial;

            // The node grid is built before any generator is created in this call, so Hub marking
            // only applies if HubGenerator was already set.
            GenerateHubPathNodes();

            if (HubRule != null)
            {
                // The hub is centered on the average of the exit points. Exits (0, 0), (600, 0)
                // and (300, 600) give (300, 200).
                Vector2 cellMidpoint = Vector2.zero;
                int cellMidpointCount = 0;
                for (int i = 0; i < exits.Count; i++)
                {
                    Vector2 p = new Vector2(exits[i].x, exits[i].y);
                    cellMidpoint += p;
                    cellMidpointCount++;
                }

                if (cellMidpointCount > 0)
                {
                    cellMidpoint = cellMidpoint / cellMidpointCount;
                }
                else
                {
                    // A cell without exits centers its hub on the site itself.
                    cellMidpoint = CenterInWorld;
                }
                
                // A named hub layout takes priority over HubType.
                if (HubRule.HasHubLayout)
                {
                    // The dictionary indexer throws when HubLayoutName is not a loaded layout, so
                    // every layout-based hub rule needs a matching entry.
                    var layout = RWGRules.Instance.HubLayouts[HubRule.HubLayoutName];
                    HubGenerator = new HGHubLayout(this, cellMidpoint, seed, rng, layout.TownshipType, layout);
                    // The generator is kept only when its Height is below 220. Otherwise it is
                    // discarded before Init, and the cell gets no hub paths or lots.
                    if (HubGenerator.Height < 220)
                    {
                        HubGenerator.Init();
                        Paths.AddRange(HubGenerator.GetPaths());
                        lots.AddRange(HubGenerator.GetLots());
                    }
                    else
                    {
                        HubGenerator = null;
                    }
                }
                else if (HubRule.HubType.Equals(BiomeCellType.city))
                {
                    HubGenerator = new HGCity(this, cellMidpoint, seed, rng);
                    if (HubGenerator.Height < 220)
                    {
                        HubGenerator.Init();
                        Paths.AddRange(HubGenerator.GetPaths());
                        lots.AddRange(HubGenerator.GetLots());
                    }
                    else
                    {
                        HubGenerator = null;
                    }
                }
                else if (HubRule.HubType.Equals(BiomeCellType.rural))
                {
                    HubGenerator = new HGRural(this, cellMidpoint, seed, rng);
                    if (HubGenerator.Height < 220)
                    {
                        HubGenerator.Init();
                        Paths.AddRange(HubGenerator.GetPaths());
                        lots.AddRange(HubGenerator.GetLots());
                    }
                    else
                    {
                        HubGenerator = null;
                    }
                }
                else if (HubRule.HubType.Equals(BiomeCellType.town))
                {
                    HubGenerator = new HGTown(this, cellMidpoint, seed, rng);
                    if (HubGenerator.Height < 220)
                    {
                        HubGenerator.Init();
                        Paths.AddRange(HubGenerator.GetPaths());
                        lots.AddRange(HubGenerator.GetLots());
                    }
                    else
                    {
                        HubGenerator = null;
                    }
                }

                // The hub rule's radius and material replace the cell rule's, even when the
                // generator was discarded by the height check.
                pathRadius = HubRule.PathRadius;
                pathMaterial = HubRule.PathMaterial;
            }

            // Runs after the hub so that its exit points and paths are available as road targets.
            AddAllRoadsToHubOrToExitsOrWilderness(pathRadius * 2, pathMaterial);

            // Spawn points must exist before the two steps below, because both clamp their counts
            // to the number of spawn points.
            GenerateCellSpawnPoints();

            // Prefab lots are added before caves, and AddCaves consults lot distances when it
            // places a cave.
            AddWildernessPrefabs();

            // Caves take spawn points out of cellSpawnPoints as they are placed.
            AddCaves();
        }

        /// <summary>
        /// Turns up to N spawn points into PathCave entries. N is drawn from CavesMinMax, clamped
        /// to the number of spawn points. Points are tried in their shuffled order and must be away
        /// from paths and lots.
        /// </summary>
        private void AddCaves()
        {
            if (CellRule == null) { return; }
            // A zero vector means the rule asks for no caves.
            if (CellRule.CavesMinMax == Vector2.zero) { return; }

            // Min and max are sorted first, so CavesMinMax (3, 1) gives the range 1..3.
            int baseCavesInCell = (int)Mathf.Min(CellRule.CavesMinMax.x, CellRule.CavesMinMax.y);
            int maxCavesInCell = (int)Mathf.Max(CellRule.CavesMinMax.x, CellRule.CavesMinMax.y);
            var biomeProvider = RWGCore.Instance.biomeProvider;
            var spawnpoints = GetCellSpawnPoints();
            // Clamped so it can never ask for more caves than there are candidate points. With 0
            // spawn points the result is 0.
            int cavesInCell = Mathf.Clamp(GetUniqueIntInRange(baseCavesInCell, maxCavesInCell), 0, spawnpoints.Count);

            for (int i = 0; i < spawnpoints.Count; i++)
            {
                // Stops scanning once the quota is used up.
                if (cavesInCell == 0) { break; }
                var point = spawnpoints[i];
                
                bool lotClose = false;
                bool prefabClose = false;
                var pathInfo = GetPathInfoFromPoint(point, true);
                float lowest = GetDistanceFromLot(point, out lotClose, out prefabClose);
                // GetCavesTopDown returns currentCaves whatever its arguments are, so this is true
                // whenever the last chunk pass left any caves attached.
                bool nearsurface = GetCavesTopDown(point, false).Count > 0;
                // 96 * 96 = 9216, used as a squared distance to compare with the squared values
                // from the path and lot queries.
                int sqrMinDistance = 96 * 96;
                if (!nearsurface)
                {
                    // A cave is placed when there is no path at all, or when both the path
                    // distance and the nearest lot-center distance, both squared, exceed 9216.
                    if (!pathInfo.HasData || (pathInfo.HasData && pathInfo.distance > sqrMinDistance && lowest > sqrMinDistance))
                    {
                        var removed = cellSpawnPoints.Remove(spawnpoints[i]);
                        // BaseHeight converts the terrain-relative pre-trim height to a world Y
                        // for the cave entrance.
                        var height = RWGCore.Instance.biomeProvider.GetPreTrimHeightAt(point.x, point.y) + RWGTerrainGenerator.BaseHeight;
                        caves.Add(new PathCave(new Vector3(point.x, height, point.y), CenterInWorld, this));
                        cavesInCell--;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a 64-unit PathInterbiomeHighway across the border at an exit, oriented by that
        /// exit's edge. It returns the endpoint on this cell's side, with that end's path height as
        /// Y.
        /// </summary>
        private Vector3 AddRoadToNeighbor(Vector2i key, BlockValue pathMaterial, int roadWidth)
        {
            var radius = 32f;
            var _edge = exitToEdgeMap[key];
            // Points from the neighbour's site toward this cell's site, perpendicular in principle
            // to the shared border.
            var right = new Vector2(_edge.LeftPoint.x, _edge.LeftPoint.y) - new Vector2(_edge.RightPoint.x, _edge.RightPoint.y);
            right = right.normalized;

            // a lies 32 units toward the neighbour and b 32 units into this cell.
            Vector2 a = V2FromV2i(key) - right * radius;
            Vector2 b = V2FromV2i(key) + right * radius;

            Vector2 c;
            c = b;

            var flipped = false;
            // The endpoints are reordered so that a has the larger y, and on a tie the larger x.
            // The order depends only on the positions, not on which cell computed them.
            if (a.y < b.y || (a.y == b.y && b.x > a.x))
            {
                Vector2 t = a;
                a = b;
                b = t;
                flipped = true;
            }

            PathAbstract path = new PathInterbiomeHighway(a, b, this);
            
            Paths.Add(path);

            // c is the original b, so its height is at the path's last point when not flipped, and
            // at its first point when the endpoints were swapped.
            Vector3 point = new Vector3(c.x, !flipped ? path.Points[path.Points.Count - 1].Height : path.Points[0].Height, c.y);
            return point;
        }

        /// <summary>
        /// For each exit, adds a PathHighway from the exit inward. The target is the nearest point
        /// of an existing path, or the hub exit closest to this exit, or the cell center as a
        /// fallback. Exits under water or beyond the generation distance get no road.
        /// </summary>
        private void AddAllRoadsToHubOrToExitsOrWilderness(int roadWidth, BlockValue pathMaterial)
        {
            for (int i = 0; i < exits.Count; i++)
            {
                float height;
                RWGBiomeGenerator biomeProvider = RWGCore.Instance.biomeProvider;

                ExitPointComparer _comparer = new ExitPointComparer
                {
                    TargetPoint = new Vector2(exits[i].x, exits[i].y),
                    _cell = this
                };

                Vector2 point = CenterInWorld;
                // Terrain height at the exit, used both as the water test and as the highway's
                // start height.
                height = biomeProvider.GetPreTrimHeightAt(_comparer.TargetPoint.x, _comparer.TargetPoint.y);

                if (height < 0)
                {
                    continue;
                }
                // Distance cutoff for the exit itself. The cell center is tested separately below,
                // with the same rule.
                var sqrDist = (int)_comparer.TargetPoint.x * (int)_comparer.TargetPoint.x + (int)_comparer.TargetPoint.y * (int)_comparer.TargetPoint.y;
                if (RWGRules.Instance.CurrentRuleset.MaxGenDistSqr > 0)
                {
                    if (sqrDist >= RWGRules.Instance.CurrentRuleset.MaxGenDistSqr)
                    {
                        continue;
                    }
                }
                // Checked inside the loop, so when the center is beyond the cutoff every exit is
                // skipped one by one.
                sqrDist = (int)CenterInWorld.x * (int)CenterInWorld.x + (int)CenterInWorld.y * (int)CenterInWorld.y;
                if (RWGRules.Instance.CurrentRuleset.MaxGenDistSqr > 0)
                {
                    if (sqrDist >= RWGRules.Instance.CurrentRuleset.MaxGenDistSqr)
                    {
                        continue;
                    }
                }

                // With hub exits, the road first aims at the hub exit nearest to this exit.
                if (HubGenerator != null && HubGenerator.GetHubExitPoints().Count > 0)
                {
                    List<Vector3> points = new List<Vector3>();
                    List<Vector3> exitPoints = HubGenerator.GetHubExitPoints();

                    foreach (Vector3 e in exitPoints)
                    {
                        points.Add(e);
                    }

                    // Sorted by squared XZ distance to this exit, so index 0 is the nearest hub
                    // exit. The sort is not stable, so ties have no fixed order.
                    points.Sort(_comparer.ClassComparer);

                    // Index 0 exists because of the Count > 0 check above.
                    Vector3 hubTarget = points[0];

                    float targetHeight = hubTarget.y;

                    Vector2 target = new Vector2(hubTarget.x, hubTarget.z);
                    point = target;

                    // A path point replaces the hub exit target only when it is within 1000 units
                    // of the exit (squared 1,000,000).
                    int sqrMinDistance = 1000000;

                    // Paths grows inside the outer loop, so a later exit can connect to a highway
                    // added for an earlier exit. Interbiome segments are never used as targets.
                    for (int h = 0; h < Paths.Count; h++)
                    {
                        if (Paths[h] is PathInterbiomeHighway)
                        {
                            continue;
                        }
                        for (int j = 0; j < Paths[h].Points.Count; j++)
                        {
                            int pointSqrDist = (int)DistanceSqr(_comparer.TargetPoint, Paths[h].Points[j].Point);
                            if (pointSqrDist < sqrMinDistance)
                            {
                                target = Paths[h].Points[j].Point;
                                targetHeight = Paths[h].Points[j].Height;
                                sqrMinDistance = pointSqrDist;
                            }
                        }
                    }

                    // The last two arguments are the exit and the chosen hub exit point, which
                    // stays fixed even when target moves to a closer path point.
                    Paths.Add(new PathHighway(_comparer.TargetPoint, target, this, height, targetHeight, _comparer.TargetPoint, point));
                }
                else
                {
                    // Without a hub, any non-interbiome path point within 10,000 units (squared
                    // 100,000,000) can be the target.
                    int sqrMinDistance = 100000000;
                    Vector2 target = CenterInWorld;
                    // -100 is passed as the end height when no path point was found and the road
                    // runs to CellInWorld's site center.
                    float pathHeight = -100f;

                    // Example: with no paths yet, the first exit's highway ends at the cell
                    // center, and later exits can then join that highway's points.
                    if (Paths.Count > 0)
                    {
                        for (int h = 0; h < Paths.Count; h++)
                        {
                            if (Paths[h] is PathInterbiomeHighway)
                            {
                                continue;
                            }
                            for (int j = 0; j < Paths[h].Points.Count; j++)
                            {
                                int pointSqrDist = (int)DistanceSqr(_comparer.TargetPoint, Paths[h].Points[j].Point);
                                if (pointSqrDist < sqrMinDistance)
                                {
                                    target = Paths[h].Points[j].Point;
                                    pathHeight = Paths[h].Points[j].Height;
                                    point = target;
                                    sqrMinDistance = pointSqrDist;
                                }
                            }
                        }
                    }

                    // point equals the chosen path point, or stays CenterInWorld when nothing was
                    // found.
                    Paths.Add(new PathHighway(_comparer.TargetPoint, target, this, height, pathHeight, _comparer.TargetPoint, point));
                }
            }
        }

        /// <summary>
        /// Converts world coordinates to grid indices relative to the node area's min corner, then
        /// reads that node.
        /// </summary>
        public HubPathNode GetHubPathNodeByWorldPos(int x, int y)
        {
            // Integer division truncates toward zero: with Area.min.x 100, x 145 gives 45 / 20 =
            // 2, and x 85 gives -15 / 20 = 0.
            x -= (int)HubPathNodeData.Area.min.x;
            x /= HubPathNodeData.HubPathNodeDistance;
            y -= (int)HubPathNodeData.Area.min.y;
            y /= HubPathNodeData.HubPathNodeDistance;
            return GetHubPathNodeByGridPos(x, y);
        }

        /// <summary>
        /// Returns a copy of the node. An index outside the flat array returns a fresh node marked
        /// OutOfBounds with every other field at default.
        /// </summary>
        public HubPathNode GetHubPathNodeByGridPos(int x, int y)
        {
            // The check is done on the flattened index, the same one used for storage.
            if ((x + y * HubPathNodeData.Width) >= HubPathNodeData.HubPathNodes.Length || (x + y * HubPathNodeData.Width) < 0)
            {
                //looking outside up, down, left or right of bounds
                var blockedNode = new HubPathNode { BlockedType = BlockedType.OutOfBounds };
                return blockedNode;
            }
            // Since this is a struct copy, changes to the result have no effect until they are
            // written back with SetHubPathNodeByGridPos.
            return HubPathNodeData.HubPathNodes[x + y * HubPathNodeData.Width];
        }

        /// <summary>
        /// Stores a node without a range check, so the array throws IndexOutOfRangeException for a
        /// flat index outside it.
        /// </summary>
        public void SetHubPathNodeByGridPos(HubPathNode hpn, int x, int y)
        {
            HubPathNodeData.HubPathNodes[x + y * HubPathNodeData.Width] = hpn;
        }

        /// <summary>
        /// A struct field, replaced as a whole by GenerateHubPathNodes and updated in place through
        /// its node array.
        /// </summary>
        public HubPathNodeDataset HubPathNodeData;

        /// <summary>
        /// Places up to N wilderness prefabs on random path nodes, where N is drawn from
        /// SpawnMinMax and clamped to the spawn point count. A placement is rejected for blocked
        /// surroundings, the hub margin, the distance cutoff, missing prefabs, water or height,
        /// slope, blocked covered nodes, or nearby paths and lots. Accepted lots get a driveway and
        /// mark their nodes as Lot.
        /// </summary>
        private void AddWildernessPrefabs()
        {
            if (WildernessRule == null) { return; }
            int baseStructureCount = (int)Mathf.Min(WildernessRule.SpawnMinMax.x, WildernessRule.SpawnMinMax.y);
            int maxStructureCount = (int)Mathf.Max(WildernessRule.SpawnMinMax.x, WildernessRule.SpawnMinMax.y);
            var biomeProvider = RWGCore.Instance.biomeProvider;
            var spawnpoints = GetCellSpawnPoints();
            // The spawn point count caps the number of structures, even though the prefabs are
            // placed on path nodes rather than on spawn points.
            int structuresInCell = Mathf.Clamp(GetUniqueIntInRange(baseStructureCount, maxStructureCount), 0, spawnpoints.Count);


            var rule = WildernessRule.GetRandomPrefabSpawnRule(CenterInWorld);
            if (rule != null)
            {
                float height = 0;
                // Seeded from the cell seed and Center, so the same cell tries the same nodes in
                // the same order.
                RNG eRNG = new RNG(seed + Center.ToString().GetStableHashCode());

                // Each wanted structure allows ten attempts, so 3 structures stop after 30 tries
                // whatever the outcome.
                int skip = structuresInCell * 10;
                while (structuresInCell > 0 && skip > 0)
                {
                    skip--;
                    // Picks from the whole node array, including nodes that are OutOfBounds or
                    // Hub. The checks below reject those.
                    int rndhubPathNodeId = eRNG.NextInt(0, HubPathNodeData.HubPathNodes.Length);
                    HubPathNode pathNode = HubPathNodeData.HubPathNodes[rndhubPathNodeId];

                    bool nearInvalidNodes = false;
                    // Requires the 5x5 block of nodes around the pick to be None. Lookups past the
                    // array end come back OutOfBounds, so picks near the end of the array are
                    // rejected.
                    for (int x = -2; x <= 2; x++)
                    {
                        for (int y = -2; y <= 2; y++)
                        {
                            HubPathNode pathNodeNear = GetHubPathNodeByGridPos(pathNode.IndexX + x, pathNode.IndexY + y);
                            if (pathNodeNear.BlockedType != BlockedType.None)
                            {
                                nearInvalidNodes = true;
                                break;
                            }
                        }
                        if (nearInvalidNodes)
                        {
                            break;
                        }
                    }
                    // Both the picked node and its surroundings must be free.
                    if (pathNode.BlockedType != BlockedType.None || nearInvalidNodes)
                    {
                        continue;
                    }

                    Rect hubArea = new Rect();
                    if (HubGenerator != null)
                    {
                        // Picks within 192 units of the hub's bounding box are rejected.
                        hubArea = Rect.MinMaxRect(HubGenerator.BoundingBox.xMin - 192, HubGenerator.BoundingBox.yMin - 192,
                        HubGenerator.BoundingBox.xMax + 192, HubGenerator.BoundingBox.yMax + 192);
                    }

                    // Same origin-distance cutoff as elsewhere, measured from the node's center.
                    if (Rules.RWGRules.Instance.CurrentRuleset.MaxGenDistSqr > 0 && DistanceSqr(pathNode.Area.center, Vector2.zero) >= Rules.RWGRules.Instance.CurrentRuleset.MaxGenDistSqr)
                    {
                        continue;
                    }

                    if (HubGenerator != null)
                    {
                        // Overlap or containment of the node center: either one rejects the pick.
                        if (hubArea.Overlaps(pathNode.Area) || hubArea.Contains(pathNode.Area.center))
                        {
                            pathNode.BlockedType = BlockedType.OutOfBounds;
                            continue;
                        }
                    }

                    float trimout = 0f;
                    // The biome name at the node center narrows which prefab the rule may choose.
                    var biome = RWGCore.Instance.biomeProvider.GetBiomeAt((int)pathNode.Area.center.x, (int)pathNode.Area.center.y, out trimout).m_sBiomeName;

                    // Any township and lot type are accepted, so only the rule, the position and
                    // the biome filter the prefab.
                    Rules.PrefabInfo pi = rule.GetRandomPrefab(HubPathNodeData.HubPathNodes[rndhubPathNodeId].Area.center, TownshipType.Any, LotType.Any, biome);
                    if (pi == null)
                    {
                        continue;
                    }

                    Lot l = new Lot();
                    Vector2 p = HubPathNodeData.HubPathNodes[rndhubPathNodeId].Area.min;
                    RNG abRng = new RNG(p.GetHashCode() + seed);
                    // The prefab's X and Z size set the lot's footprint.
                    Prefab prefab = Rules.RWGRules.Instance.GetPrefab(pi.Name);

                    // Terrain height at the node's min corner is the reference for the checks
                    // below. Lot.Height stores it plus BaseHeight as a world Y.
                    height = biomeProvider.GetPreTrimHeightAt(p.x, p.y);
                    l.Height = (int)(height + RWGTerrainGenerator.BaseHeight);
                    if (height < 0)
                    {
                        continue;
                    }
                    // Sites whose terrain is above 220 are rejected, the same limit used for hub
                    // generators.
                    if (height > 220)
                    {
                        continue;
                    }
                    l.Township = TownshipType.Wilderness;
                    // Throws if prefabType is not a LotType member name.
                    l.Type = (LotType)Enum.Parse(typeof(LotType), prefab.prefabType);
                    // The lot is anchored at the node's min corner. For example, p (240, 360) with
                    // prefab size 30 x 20 covers x 240..270 and y 360..380.
                    l.Area = new Rect(p.x, p.y, prefab.size.x, prefab.size.z);
                    l.MinCorner = l.Area.min;
                    l.MaxCorner = l.Area.max;
                    l.PrefabName = pi.Name;
                    l.FlattenGround = true;
                    // Half the diagonal length, not a squared value: 30 x 20 gives about 36.06 / 2
                    // = 18.03.
                    l.HalfSqDist = Vector2.Distance(l.Area.min, l.Area.max) * 0.5f;

                    // Each of the four footprint corners must lie within 5 units of the reference
                    // height, so prefabs only go on flat ground.
                    var a = biomeProvider.GetPreTrimHeightAt(l.Area.min.x, l.Area.min.y);
                    var b = biomeProvider.GetPreTrimHeightAt(l.Area.max.x, l.Area.min.y);
                    var c = biomeProvider.GetPreTrimHeightAt(l.Area.min.x, l.Area.max.y);
                    var d = biomeProvider.GetPreTrimHeightAt(l.Area.max.x, l.Area.max.y);
                    if (Mathf.Abs(a - height) > 5)
                    {
                        continue;
                    }
                    if (Mathf.Abs(b - height) > 5)
                    {
                        continue;
                    }
                    if (Mathf.Abs(c - height) > 5)
                    {
                        continue;
                    }
                    if (Mathf.Abs(d - height) > 5)
                    {
                        continue;
                    }

                    bool overlaps = false;
                    // Walks the covered nodes in 20-unit steps from the picked node. The 30 x 20
                    // example visits x 240 and 260 and y 360, which are nodes (i, j) and (i + 1,
                    // j).
                    for (int x = (int)p.x, countx = 0; x < p.x + l.Area.width; x += HubPathNodeDistance, countx++)
                    {
                        for (int y = (int)p.y, county = 0; y < p.y + l.Area.height; y += HubPathNodeDistance, county++)
                        {
                            var node = GetHubPathNodeByGridPos(pathNode.IndexX + countx, pathNode.IndexY + county);
                            if (node.BlockedType != BlockedType.None)
                            {
                                overlaps = true;
                                break;
                            }
                        }
                        if (overlaps)
                        {
                            break;
                        }
                    }
                    if (!overlaps)
                    {
                        bool lotClose = false;
                        bool prefabClose = false;
                        // Measured against all paths, including the highways and driveways added
                        // earlier in this loop.
                        var pathInfo = GetPathInfoFromPoint(l.Area.center, true);
                        var lowest = GetDistanceFromLot(l.Area.center, out lotClose, out prefabClose, true);
                        // The clearance is the full diagonal plus 64, squared. For the 30 x 20
                        // example, (36.06 + 64)² is about 10012.
                        int minDistance = (int)((l.HalfSqDist * 2 + 64) * (l.HalfSqDist * 2 + 64));
                        // With no path information the path test passes, and only the lot
                        // clearance below applies.
                        if (!pathInfo.HasData || (pathInfo.HasData && pathInfo.distance > minDistance))
                        {
                            if (lowest > minDistance)
                            {
                                lots.Add(l);
                                // The driveway uses the nearest path point found by
                                // CreatedrivewayFromPrefabToPath's own search, not pathInfo's
                                // segment.
                                CreatedrivewayFromPrefabToPath(pathInfo, l);

                                // The covered nodes are set to Lot and written back, so later
                                // picks in this loop see them as blocked.
                                pathNode.BlockedType = BlockedType.Lot;
                                for (int x = (int)p.x, countx = 0; x < p.x + l.Area.width; x += HubPathNodeDistance, countx++)
                                {
                                    for (int y = (int)p.y, county = 0; y < p.y + l.Area.height; y += HubPathNodeDistance, county++)
                                    {
                                        HubPathNode node = GetHubPathNodeByGridPos(pathNode.IndexX + countx, pathNode.IndexY + county);
                                        node.BlockedType = BlockedType.Lot;
                                        SetHubPathNodeByGridPos(node, pathNode.IndexX + countx, pathNode.IndexY + county);
                                    }
                                }
                                // Writes the picked node back as Lot, because pathNode is a copy.
                                HubPathNodeData.HubPathNodes[rndhubPathNodeId] = pathNode;
                                structuresInCell--;
                            }
                        }
                    }
                }

                // Resets the rule's per-prefab counters once this cell's placement loop ends.
                rule.ResetPrefabCounters();
            }
        }

        /// <summary>
        /// Adds a PathFoot from just outside the lot corner nearest the road to the road's near
        /// edge. The road point is the path point closest to the lot center within 1000 units.
        /// Nothing is added when no such point is found or the nearest path has radius 0.
        /// </summary>
        private void CreatedrivewayFromPrefabToPath(PathInfo info, Lot lot)
        {
            Vector2 lotCenter = lot.Area.center;
            Vector2 normalizedPathDir = info.pathPointA.Normal;

            float pathRadius = 0f;
            int lowest = 1000000;
            float pathHeight = 0f;

            // Every path is searched, including earlier driveways and interbiome segments.
            for (int i = 0; i < Paths.Count; i++)
            {
                for (int j = 0; j < Paths[i].Points.Count; j++)
                {
                    var pointSqrDist = (int)DistanceSqr(lot.Area.center, Paths[i].Points[j].Point);
                    if (pointSqrDist < lowest)
                    {
                        pathHeight = Paths[i].Points[j].Height;
                        lotCenter = Paths[i].Points[j].Point;
                        normalizedPathDir = Paths[i].Points[j].Normal;
                        pathRadius = Paths[i].Radius;
                        lowest = pointSqrDist;
                    }
                }
            }

            // Radius 0 means no path point was within range, or the nearest path has radius 0.
            if (pathRadius == 0)
            {
                return;
            }

            // The target moves one path radius to either side of the path point, and the side
            // nearer the lot is used.
            var targetRight = lotCenter + normalizedPathDir.GetLineNormalRight() * pathRadius;

            var targetLeft = lotCenter + normalizedPathDir.GetLineNormalLeft() * pathRadius;

            var distanceRight = (int)DistanceSqr(lot.Area.center, targetRight);
            var distanceLeft = (int)DistanceSqr(lot.Area.center, targetLeft);

            // On equal distances the left side is chosen.
            if (distanceRight < distanceLeft)
            {
                lotCenter = targetRight;
            }
            else
            {
                lotCenter = targetLeft;
            }

            // The driveway starts from the lot corner nearest the road target.
            var cornerMinMin = new Vector2(lot.Area.xMin, lot.Area.yMin);
            var cornerMinMax = new Vector2(lot.Area.xMin, lot.Area.yMax);
            var cornerMaxMin = new Vector2(lot.Area.xMax, lot.Area.yMin);
            var cornerMaxMax = new Vector2(lot.Area.xMax, lot.Area.yMax);

            var sqrDistMinMin = (int)DistanceSqr(cornerMinMin, lotCenter);
            var sqrDistMinMax = (int)DistanceSqr(cornerMinMax, lotCenter);
            var sqrDistMaxMin = (int)DistanceSqr(cornerMaxMin, lotCenter);
            var sqrDistMaxMax = (int)DistanceSqr(cornerMaxMax, lotCenter);
            Vector2 startPoint = lot.Area.center;
            // Strict comparisons mean two equally near corners keep startPoint at the lot center.
            // For lot 240..270 x 360..380 and target (290, 370), corners (270, 360) and (270, 380)
            // are both at squared distance 500, so the center is used.
            if (sqrDistMinMin < sqrDistMinMax && sqrDistMinMin < sqrDistMaxMin && sqrDistMinMin < sqrDistMaxMax)
            {
                Vector2 dirToStart = cornerMinMin - startPoint;
                dirToStart.Normalize();
                startPoint = cornerMinMin + (dirToStart * 10.0f);
            }
            else if (sqrDistMinMax < sqrDistMinMin && sqrDistMinMax < sqrDistMaxMin && sqrDistMinMax < sqrDistMaxMax)
            {
                Vector2 dirToStart = cornerMinMax - startPoint;
                dirToStart.Normalize();
                startPoint = cornerMinMax + (dirToStart * 10.0f);
            }
            else if (sqrDistMaxMin < sqrDistMinMin && sqrDistMaxMin < sqrDistMinMax && sqrDistMaxMin < sqrDistMaxMax)
            {
                Vector2 dirToStart = cornerMaxMin - startPoint;
                dirToStart.Normalize();
                startPoint = cornerMaxMin + (dirToStart * 10.0f);
            }
            else if (sqrDistMaxMax < sqrDistMinMin && sqrDistMaxMax < sqrDistMinMax && sqrDistMaxMax < sqrDistMaxMin)
            {
                Vector2 dirToStart = cornerMaxMax - startPoint;
                dirToStart.Normalize();
                startPoint = cornerMaxMax + (dirToStart * 10.0f);
            }
            // Heights are passed terrain-relative: the lot's world height minus BaseHeight, and
            // the path's stored height.
            PathFoot driveway = new PathFoot(startPoint, lotCenter, this, WildernessRule.PathMaterial, WildernessRule.PathRadius, lot.Height - RWGTerrainGenerator.BaseHeight, pathHeight);
            Paths.Add(driveway);
        }

        /// <summary>
        /// Keeps the finite Voronoi edges that border this cell's site and scales them to world
        /// units. For each it computes the midpoints, then chains them so that each edge's PointB
        /// meets the next edge's PointA.
        /// </summary>
        private void ProcessEdges()
        {
            edges = new List<Edge>();
            VoronoiEdge[] V = LocalGraph.Edges.ToArray<VoronoiEdge>();
            for (int t = 0; t < V.Length; t++)
            {
                // Edges running to infinity have no two finite vertices to scale or chain.
                if (V[t].IsInfinite || V[t].IsPartlyInfinite)
                    continue;

                var left = V[t].LeftData.ToVector2();
                // Only edges with this cell's site on one side are kept, tested by exact equality
                // with Center.
                if (left.Equals(Center) == false)
                {
                    left = V[t].RightData.ToVector2();
                    if (left.Equals(Center) == false)
                    {
                        continue;
                    }
                }

                Edge e = new Edge();
                // Sites and vertices are scaled by CellSize into world units, then truncated to
                // integers.
                var LeftPoint = V[t].LeftData.ToVector2() * Rules.RWGRules.Instance.CurrentRuleset.CellSize;
                var RightPoint = V[t].RightData.ToVector2() * Rules.RWGRules.Instance.CurrentRuleset.CellSize;
                Vector2i leftPoint = new Vector2i((int)LeftPoint.x, (int)LeftPoint.y);
                Vector2i rightPoint = new Vector2i((int)RightPoint.x, (int)RightPoint.y);

                // When this cell's site is on the right side of the Voronoi edge, the two sites
                // are swapped so that LeftPoint is always this cell's site.
                if (V[t].RightData.ToVector2().Equals(Center) == true)//switch if not ordered to make everything clockwise
                {
                    Vector2i temp = leftPoint;
                    leftPoint = rightPoint;
                    rightPoint = temp;
                }

                // The vertices are not swapped here. Any reordering of A and B happens during
                // chaining.
                var ABalpha = V[t].VVertexA.ToVector2() * Rules.RWGRules.Instance.CurrentRuleset.CellSize;
                var ABbeta = V[t].VVertexB.ToVector2() * Rules.RWGRules.Instance.CurrentRuleset.CellSize;
                Vector2i alpha = new Vector2i((int)ABalpha.x, (int)ABalpha.y);
                Vector2i beta = new Vector2i((int)ABbeta.x, (int)ABbeta.y);

                e.LeftPoint = leftPoint;
                e.RightPoint = rightPoint;
                // Squared integer lengths, which feed the exit filter in SetEdgeMidpoints.
                e.LRDistance = SqrDistance(leftPoint, rightPoint);

                e.PointA = alpha;
                e.PointB = beta;
                e.ABDistance = SqrDistance(alpha, beta);

                // Example: sites (0, 0) and (1200, 0) with vertices (600, -400) and (600, 400)
                // give MidPoint (600, 0).
                e.MidPoint = V2iFromV2((V2FromV2i(leftPoint) + V2FromV2i(rightPoint) + V2FromV2i(alpha) + V2FromV2i(beta)) * 0.25f);

                // When the average lies below both vertices on x or on y, it snaps to PointA. The
                // example's (600, 0) does not, since 600 is not less than 600 and 0 is not less
                // than -400.
                if (e.MidPoint.x < e.PointA.x && e.MidPoint.x < e.PointB.x || e.MidPoint.y < e.PointA.y && e.MidPoint.y < e.PointB.y)
                {
                    // its at a min
                    e.RoadMidPoint = e.PointA;
                }
                else if (e.MidPoint.x > e.PointA.x && e.MidPoint.x > e.PointB.x || e.MidPoint.y < e.PointA.y && e.MidPoint.x > e.PointB.x)
                {
                    // its at a max
                    e.RoadMidPoint = e.PointB;
                }
                else
                {
                    e.RoadMidPoint = e.MidPoint;
                }
                edges.Add(e);
            }
            // With no qualifying edges, edges stays empty and no exits or node grid area can be
            // derived.
            if (edges.Count < 1)
            {
                return;
            }
            // Chaining starts from the first kept edge. Each pass appends at most one edge, and
            // there are 2n + 1 passes, so a closed n-sided border can produce up to 2n + 2 entries
            // that go around the polygon more than once.
            List<Edge> newEdges = new List<Edge>();
            newEdges.Add(edges[0]);
            for (int i = 0; i <= edges.Count * 2; i++)
            {
                Edge last = newEdges[newEdges.Count - 1];
                for (int key = 0; key < edges.Count; key++)
                {
                    // A match on PointA continues the chain directly. An edge that shares only
                    // PointB is reversed before it is appended.
                    if (edges[key].PointA.x == last.PointB.x && edges[key].PointA.y == last.PointB.y)
                    {
                        newEdges.Add(edges[key]);
                        break;
                    }
                    else if (edges[key].PointB == last.PointB && edges[key].PointA != last.PointA)
                    {
                        // Edge is a struct, so reversing this copy leaves the entry in the source
                        // list unchanged.
                        var reversedEdge = edges[key];
                        var oldPointA = reversedEdge.PointA;
                        reversedEdge.PointA = reversedEdge.PointB;
                        reversedEdge.PointB = oldPointA;
                        newEdges.Add(reversedEdge);
                        break;
                    }
                }
            }

            // Every later user of edges sees the chained order, repeats included.
            edges = newEdges;
        }

        #region Debug
        public void DrawHandles()
        {
        }

        /// <summary>
        /// Used with Vector2 arguments as well, which convert with z = 0, so it then gives the 2D
        /// squared distance.
        /// </summary>
        protected float DistanceSqr(Vector3 pointA, Vector3 pointB)
        {
            Vector3 vector = pointA - pointB;
            return vector.x * vector.x + vector.y * vector.y + vector.z * vector.z;
        }

        /// <summary>
        /// Draws the selected debug layers with Unity's Debug.DrawLine, which only shows in the
        /// editor's scene view. Path heights get BaseHeight added, while the markers use fixed or
        /// stored Y values.
        /// </summary>
        public void OnDebug(bool _showEdges, bool _showPaths, bool _showLots, bool _showWildernessSpawnPoints, bool _showHubTrimBox, bool _showHubBounds, bool _showCaves)
        {
            if (edges != null)
            {
                if (_showEdges)
                {
                    // Draws segments between consecutive edges' PointA values. Because the chained
                    // list repeats edges, the outline closes when an edge appears again.
                    for (int i = 0; i < edges.Count - 1; i++)
                    {
                        Edge e = edges[i];
                        DebugDrawLine(edges[i].PointA, edges[i + 1].PointA, Color.gray);
                    }
                }
            }

            if (Paths != null)
            {
                if (_showPaths)
                {
                    for (int i = 0; i < Paths.Count; i++)
                    {
                        var _path = Paths[i];
                        for (int j = 0; j < _path.Points.Count - 1; j++)
                        {
                            // Path point heights are terrain-relative, so BaseHeight is added to
                            // reach world Y. Footpaths are yellow and all other paths are white.
                            Debug.DrawLine(new Vector3(_path.Points[j].Point.x, _path.Points[j].Height + RWGTerrainGenerator.BaseHeight, _path.Points[j].Point.y), new Vector3(_path.Points[j + 1].Point.x, _path.Points[j + 1].Height + RWGTerrainGenerator.BaseHeight, _path.Points[j + 1].Point.y),
                                _path is PathFoot ? Color.yellow : Color.white);
                        }
                    }
                }
            }

            if (lots != null)
            {
                if (_showLots)
                {
                    for (int i = 0; i < lots.Count; i++)
                    {
                        Lot _lot = lots[i];
                        Color color = Color.green;
                        // Lots without a prefab name are drawn in red.
                        if (_lot.PrefabName == String.Empty)
                        {
                            color = Color.red;
                        }
                        // The outline is drawn at the lot's stored Height. For wilderness lots
                        // this already includes BaseHeight.
                        Debug.DrawLine(new Vector3(_lot.Area.xMin, _lot.Height, _lot.Area.yMax), new Vector3(_lot.Area.xMax, _lot.Height, _lot.Area.yMax), color);
                        Debug.DrawLine(new Vector3(_lot.Area.xMax, _lot.Height, _lot.Area.yMax), new Vector3(_lot.Area.xMax, _lot.Height, _lot.Area.yMin), color);
                        Debug.DrawLine(new Vector3(_lot.Area.xMax, _lot.Height, _lot.Area.yMin), new Vector3(_lot.Area.xMin, _lot.Height, _lot.Area.yMin), color);
                        Debug.DrawLine(new Vector3(_lot.Area.xMin, _lot.Height, _lot.Area.yMin), new Vector3(_lot.Area.xMin, _lot.Height, _lot.Area.yMax), color);
                    }
                }
            }

            if (_showWildernessSpawnPoints)
            {
                for (int i = 0; i < cellSpawnPoints.Count; i++)
                {
                    // Each spawn point is shown as a 10 x 10 square at a fixed Y of 64.
                    int minX = (int)cellSpawnPoints[i].x - 5;
                    int minY = (int)cellSpawnPoints[i].y - 5;
                    int maxX = (int)cellSpawnPoints[i].x + 5;
                    int maxY = (int)cellSpawnPoints[i].y + 5;

                    Debug.DrawLine(new Vector3(minX, 64, maxY), new Vector3(maxX, 64, maxY), Color.gray);
                    Debug.DrawLine(new Vector3(maxX, 64, maxY), new Vector3(maxX, 64, minY), Color.gray);
                    Debug.DrawLine(new Vector3(maxX, 64, minY), new Vector3(minX, 64, minY), Color.gray);
                    Debug.DrawLine(new Vector3(minX, 64, minY), new Vector3(minX, 64, maxY), Color.gray);
                }
            }

            Rect hubTrimBox = new Rect();
            if (HubGenerator != null)
            {
                if (_showHubTrimBox)
                {
                    // The trim box is drawn 128 units beyond the hub bounds, while spawn points
                    // and prefabs keep a 192 margin.
                    hubTrimBox = Rect.MinMaxRect(HubGenerator.BoundingBox.xMin - 128, HubGenerator.BoundingBox.yMin - 128,
                   HubGenerator.BoundingBox.xMax + 128, HubGenerator.BoundingBox.yMax + 128);

                    Debug.DrawLine(new Vector3(hubTrimBox.xMin, 64, hubTrimBox.yMax), new Vector3(hubTrimBox.xMax, 64, hubTrimBox.yMax), Color.blue);
                    Debug.DrawLine(new Vector3(hubTrimBox.xMax, 64, hubTrimBox.yMax), new Vector3(hubTrimBox.xMax, 64, hubTrimBox.yMin), Color.blue);
                    Debug.DrawLine(new Vector3(hubTrimBox.xMax, 64, hubTrimBox.yMin), new Vector3(hubTrimBox.xMin, 64, hubTrimBox.yMin), Color.blue);
                    Debug.DrawLine(new Vector3(hubTrimBox.xMin, 64, hubTrimBox.yMin), new Vector3(hubTrimBox.xMin, 64, hubTrimBox.yMax), Color.blue);
                }
            }

            Rect hubBox = new Rect();
            if (HubGenerator != null)
            {
                if (_showHubBounds)
                {
                    hubBox = Rect.MinMaxRect(HubGenerator.BoundingBox.xMin, HubGenerator.BoundingBox.yMin,
                  HubGenerator.BoundingBox.xMax, HubGenerator.BoundingBox.yMax);

                    Debug.DrawLine(new Vector3(hubBox.xMin, HubGenerator.Height, hubBox.yMax), new Vector3(hubBox.xMax, HubGenerator.Height, hubBox.yMax), Color.red);
                    Debug.DrawLine(new Vector3(hubBox.xMax, HubGenerator.Height, hubBox.yMax), new Vector3(hubBox.xMax, HubGenerator.Height, hubBox.yMin), Color.red);
                    Debug.DrawLine(new Vector3(hubBox.xMax, HubGenerator.Height, hubBox.yMin), new Vector3(hubBox.xMin, HubGenerator.Height, hubBox.yMin), Color.red);
                    Debug.DrawLine(new Vector3(hubBox.xMin, HubGenerator.Height, hubBox.yMin), new Vector3(hubBox.xMin, HubGenerator.Height, hubBox.yMax), Color.red);
                }
            }

            if (caves != null)
            {
                if (_showCaves)
                {
                    for (int i = 0; i < caves.Count; i++)
                    {
                        CaveAbstract _path = caves[i];
                        Debug_DrawCaves(_path);
                    }
                }
            }

            // Each player spawn is shown as an X over an 80 x 80 square whose min corner is the
            // spawn point.
            if (playerSpawnPoints != null)
            {
                for (int i = 0; i < playerSpawnPoints.Count; i++)
                {
                    // Spawn points are stored as (x, height, z), so the square uses x and z.
                    var playerSpawnArea = new Rect(new Vector2(playerSpawnPoints[i].x, playerSpawnPoints[i].z), new Vector2(80, 80));
                    Debug.DrawLine(new Vector3(playerSpawnArea.xMin, playerSpawnPoints[i].y, playerSpawnArea.yMin), new Vector3(playerSpawnArea.xMax, playerSpawnPoints[i].y, playerSpawnArea.yMax), Color.red);
                    Debug.DrawLine(new Vector3(playerSpawnArea.xMin, playerSpawnPoints[i].y, playerSpawnArea.yMax), new Vector3(playerSpawnArea.xMax, playerSpawnPoints[i].y, playerSpawnArea.yMin), Color.red);
                }
            }
        }

        /// <summary>
        /// Draws a cave's polyline, then recurses into its child caves. The color depends on the
        /// cave type.
        /// </summary>
        void Debug_DrawCaves(CaveAbstract path)
        {
            for (int j = 0; j < path.Points.Count - 1; j++)
            {
                PathPoint3D _p = path.Points[j];
                var a = _p.Point;
                var b = path.Points[j + 1].Point;
                // Grotto caves are green, PathCaveY grey, and everything else black.
                var col = path is CaveGrotto ? Color.green : path is PathCaveY ? Color.grey : Color.black;
                Debug.DrawLine(a, b, col);
            }
            // The recursion has no depth limit, so it follows the whole child tree.
            for (int j = 0; j < path.children.Count; j++)
            {
                Debug_DrawCaves(path.children[j]);
            }
        }

        /// <summary>
        /// Draws at Y 0, in the XZ plane.
        /// </summary>
        private void DebugDrawLine(Vector2i a, Vector2i b, Color c)
        {
            Debug.DrawLine(new Vector3(a.x, 0, a.y), new Vector3(b.x, 0, b.y), c);
        }
        #endregion

        /// <summary>
        /// Returns the live currentCaves list without looking at the point or flag. Callers that
        /// modify the result change the per-chunk state.
        /// </summary>
        public List<CaveAbstract> GetCavesTopDown(Vector2 _point, bool _detailedLookup = true)
        {
            return currentCaves;
        }

        /// <summary>
        /// Concatenates each cave's decoration positions for column (x, z), in the order of the
        /// given caves list.
        /// </summary>
        public List<int> GetCaveDecoPositions(int x, int z, List<CaveAbstract> _caves)
        {
            List<int> points = new List<int>();
            Vector2 _p = new Vector2(x, z);
            for (int i = 0; i < _caves.Count; i++)
            {
                points.AddRange(_caves[i].GetDecorationPositions(x, z));
            }
            return points;
        }

        /// <summary>
        /// Set by GetDistanceFromLot, GetBlockValueOnLot and IsPointOnLot to the lot they matched,
        /// or to a fresh empty Lot when none matched.
        /// </summary>
        public Lot LastLot;
        /// <summary>
        /// The same role as LastLot, but set only by GetDistDistanceFromLot, so the two queries do
        /// not overwrite each other.
        /// </summary>
        public Lot DistLastLot;
        /// <summary>
        /// Exact conversion for the integer values Vector2i holds in this file.
        /// </summary>
        private Vector2 V2FromV2i(Vector2i a)
        {
            return new Vector2(a.x, a.y);
        }

        /// <summary>
        /// Casts truncate toward zero: (-2.7, 3.9) becomes (-2, 3).
        /// </summary>
        private Vector2i V2iFromV2(Vector2 a)
        {
            return new Vector2i((int)a.x, (int)a.y);
        }

        /// <summary>
        /// Turns long, unsnapped border midpoints into exits. Candidates need RoadMidPoint equal to
        /// MidPoint and a vertex-to-vertex length above 500 units (ABDistance above 250,000). They
        /// are taken longest first, and repeats from the chained edge list are skipped.
        /// </summary>
        private void SetEdgeMidpoints()
        {
            exits = new List<Vector2i>();

            // Example: vertices (600, -400) and (600, 400) give ABDistance 640,000, so that edge
            // qualifies when its midpoint was not snapped.
            List<Edge> candidateEdges = edges.Where<Edge>(a => ((a.RoadMidPoint == a.MidPoint) && (a.ABDistance > 500 * 500))).OrderByDescending(a => a.ABDistance).ToList();

            for (int i = 0; i < candidateEdges.Count; i++)
            {
                // The chained list can repeat an edge, and this check keeps its exit from being
                // added twice.
                if (!exits.Contains(candidateEdges[i].RoadMidPoint))
                {
                    exits.Add(candidateEdges[i].RoadMidPoint);
                    // exitToEdgeMap is not reset here, and Dictionary.Add throws on an existing
                    // key, so running this twice with the same edges throws.
                    exitToEdgeMap.Add(candidateEdges[i].RoadMidPoint, candidateEdges[i]);
                }
            }
        }

        /// <summary>
        /// The inner block includes this cell's own center, so its own exits also count.
        /// </summary>
        protected bool neighborsHaveExitPoints()
        {
            for (int i = 0; i < neighborCenters.Count; i++)
            {
                // Each lookup goes through the core by site offset.
                HubCell n = RWGCore.Instance.GetBiomeCellByCenterOffset(neighborCenters[i]);
                var exits = n.GetExitPoints();
                if (exits.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Exact match against each neighbour's RoadMidPoints, this cell included.
        /// </summary>
        protected bool neighborHasEdgeMidpoint(Vector2i point)
        {
            for (int i = 0; i < neighborCenters.Count; i++)
            {
                HubCell n = RWGCore.Instance.GetBiomeCellByCenterOffset(neighborCenters[i]);
                List<Vector2i> exits = n.GetEdgeMidpoints();
                if (exits.Contains(point))
                {
                    return true;
                }
            }
            return false;
        }

        protected bool neighborHasExitPoint(Vector2i point)
        {
            for (int i = 0; i < neighborCenters.Count; i++)
            {
                HubCell n = RWGCore.Instance.GetBiomeCellByCenterOffset(neighborCenters[i]);
                List<Vector2i> exits = n.GetExitPoints();
                if (exits.Contains(point))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the live list, so callers see later changes and can modify it.
        /// </summary>
        public List<Vector2i> GetExitPoints()
        {
            return exits;
        }

        /// <summary>
        /// Builds a new list with one entry per chained edge, so repeated edges give repeated
        /// points.
        /// </summary>
        public List<Vector2i> GetEdgeMidpoints()
        {
            List<Vector2i> midpoints = new List<Vector2i>();
            for (int i = 0; i < edges.Count; i++)
            {
                midpoints.Add(edges[i].RoadMidPoint);
            }
            return midpoints;
        }

        /// <summary>
        /// Alternates each edge's PointA and RoadMidPoint, so a 6-edge chain gives 12 points in
        /// walking order.
        /// </summary>
        public List<Vector2i> GetEdgeMidpointsAndCornerPoints()
        {
            List<Vector2i> midpoints = new List<Vector2i>();
            for (int i = 0; i < edges.Count; i++)
            {
                midpoints.Add(edges[i].PointA);
                midpoints.Add(edges[i].RoadMidPoint);
            }
            return midpoints;
        }

        /// <summary>
        /// Returns only the per-chunk subset from the last CalculateChunkDetails call, not every
        /// lot of the cell.
        /// </summary>
        public List<Lot> GetLots()
        {
            return prunedLots;
        }

        /// <summary>
        /// Keeps the lots that touch a square reaching 80 units beyond the chunk on every side. The
        /// lots list itself is left unchanged.
        /// </summary>
        void attachLotsFromConstructionSectors(Chunk _chunk)
        {
            prunedLots.Clear();
            var _worldPos = _chunk.GetWorldPos();
            // 16 * 11 = 176, which is 80 + 16 + 80: the chunk plus an 80-unit margin on both
            // sides, starting 80 units before the chunk's min corner.
            Rect _rectWithDetailsRadius = new Rect(_worldPos.x - 80, _worldPos.z - 80, 16 * 11, 16 * 11);
            for (int i = 0; i < lots.Count; i++)
            {
                // allowInverse accepts rectangles with negative size. Either ordering of the
                // overlap test adds the lot.
                if (lots[i].Area.Overlaps(_rectWithDetailsRadius, true))
                {
                    prunedLots.Add(lots[i]);
                }
                else if (_rectWithDetailsRadius.Overlaps(lots[i].Area, true))
                {
                    prunedLots.Add(lots[i]);
                }
            }
        }

        /// <summary>
        /// Rebuilds currentPaths for one 16 x 16 chunk. Paths are tested box by box, so a path is
        /// added once for each matching sub bounding box.
        /// </summary>
        void attachPathsFromConstructionSectors(Chunk _chunk)
        {
            currentPaths.Clear();
            var _worldPos = _chunk.GetWorldPos();
            // Unlike lots, paths get no margin around the chunk.
            Rect _rect = new Rect(_worldPos.x, _worldPos.z, 16, 16);

            for (int i = 0; i < Paths.Count; i++)
            {
                for (int j = 0; j < Paths[i].SubBoundingBoxes.Length; j++)
                {
                    if (_rect.Overlaps(Paths[i].SubBoundingBoxes[j], true))
                    {
                        // There is no break, so a path whose three sub boxes overlap the chunk is
                        // added three times.
                        currentPaths.Add(Paths[i]);
                    }
                    else if (Paths[i].SubBoundingBoxes[j].Overlaps(_rect, true))
                    {
                        currentPaths.Add(Paths[i]);
                    }
                    else if (Paths[i] is PathFoot) // we always need footpaths
                    {
                        // Footpaths are added for every sub box, whether or not they overlap the
                        // chunk.
                        currentPaths.Add(Paths[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the caves whose bounding box overlaps the chunk's own 16 x 16 area.
        /// </summary>
        void attachCavesFromSectors(Chunk _chunk)
        {
            currentCaves.Clear();
            var _worldPos = _chunk.GetWorldPos();
            Rect _rectWithDetailsRadius = new Rect(_worldPos.x, _worldPos.z, 16, 16);

            for (int i = 0; i < caves.Count; i++)
            {
                // Called without allowInverse, so a cave box with negative size does not match.
                if (caves[i].BoundingBox.Overlaps(_rectWithDetailsRadius))
                {
                    currentCaves.Add(caves[i]);
                }
            }
        }

        /// <summary>
        /// Must run for a chunk before its per-column queries, because those read prunedLots,
        /// currentPaths and currentCaves, and this call replaces all three.
        /// </summary>
        public void CalculateChunkDetails(Chunk _chunk)
        {
            attachLotsFromConstructionSectors(_chunk);
            attachPathsFromConstructionSectors(_chunk);
            attachCavesFromSectors(_chunk);
        }

        /// <summary>
        /// Asks the chunk's caves in order, and the first that reports a cutout decides the result.
        /// Later caves are not consulted for that point.
        /// </summary>
        public bool CalculateCaves(Vector3 point, ref float fullheight, float amount, ref BlockValue blockValue, ref sbyte density)
        {
            for (int i = 0; i < currentCaves.Count; i++)
            {
                if (currentCaves[i].CalculateCutout(point, ref fullheight, amount, ref blockValue, ref density))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps one draw from a fresh RNG seeded with val from 0..1 to -1..1. The same val always
        /// gives the same number.
        /// </summary>
        float GetFloatBetween(int val)
        {
            RNG rng = new RNG(val);
            return (float)(rng.NextDouble() * 2d) - 1f;
        }

        /// <summary>
        /// Null until GenerateCellSpawnPoints or Read creates it. Write, GetCellSpawnPoints users
        /// and RemoveCellSpawnPoint depend on it.
        /// </summary>
        private List<Vector2> cellSpawnPoints;

        #region PlayerSpawn
        /// <summary>
        /// Created on the first AddPlayerSpawnPoint call and null before that.
        /// </summary>
        private List<Vector3> playerSpawnPoints;

        /// <summary>
        /// Returns the live list, and AddCaves removes entries from it while placing caves.
        /// </summary>
        public List<Vector2> GetCellSpawnPoints()
        {
            return cellSpawnPoints;
        }

        /// <summary>
        /// Records a player spawn and removes the cell spawn point at the same x and z, so the two
        /// uses never share a point.
        /// </summary>
        public void AddPlayerSpawnPoint(Vector3 point)
        {
            if (playerSpawnPoints == null)
            {
                playerSpawnPoints = new List<Vector3>();
            }
            playerSpawnPoints.Add(point);
            // List.Remove compares exactly, so only a point with identical coordinates is removed.
            RemoveCellSpawnPoint(new Vector2(point.x, point.z));
        }

        public int GetPlayerSpawnCount()
        {
            return playerSpawnPoints == null ? 0 : playerSpawnPoints.Count;
        }

        /// <summary>
        /// Remove returns false and changes nothing when the point is not in the list.
        /// </summary>
        public void RemoveCellSpawnPoint(Vector2 point)
        {
            bool removed = cellSpawnPoints.Remove(point);
        }

        /// <summary>
        /// Scans a square of side 2 * CellSize around the site in 50-unit steps and jitters each
        /// step. A point is kept if it stays in this grid cell, is above water, is within the
        /// generation distance, is outside the hub margin, is more than 96 units from the border,
        /// and is off every pruned lot. The result is then shuffled deterministically.
        /// </summary>
        private void GenerateCellSpawnPoints()
        {
            cellSpawnPoints = new List<Vector2>();
            // Grid step in world units. CellSize 1200 gives 2400 / 50 = 48 steps per axis, so 2304
            // candidates.
            int dis = 50;
            // The scan square reaches a full CellSize in each direction, and the grid position
            // test below trims it to this cell.
            var worldMinX = (int)(CenterInWorld.x - Rules.RWGRules.Instance.CurrentRuleset.CellSize);
            var worldMinY = (int)(CenterInWorld.y - Rules.RWGRules.Instance.CurrentRuleset.CellSize);
            var worldMaxX = (int)(CenterInWorld.x + Rules.RWGRules.Instance.CurrentRuleset.CellSize);
            var worldMaxY = (int)(CenterInWorld.y + Rules.RWGRules.Instance.CurrentRuleset.CellSize);

            for (int x = worldMinX; x < worldMaxX; x += dis)
            {
                for (int y = worldMinY; y < worldMaxY; y += dis)
                {
                    // The seed comes from CenterInWorld * x * y, so grid steps with the same
                    // product x·y, such as (100, 200) and (200, 100), get the same offset.
                    Vector2 val = CenterInWorld * x * y;
                    RNG rnd = new RNG(val.ToString().GetStableHashCode());

                    // The offset is at most 0.8 * 50 = 40 units, so each point stays inside its
                    // own 50-unit slot.
                    float offsetx = ((float)rnd.NextDouble()) * 0.8f * dis;
                    RNG rnd2 = new RNG((CenterInWorld * x * y * 2.5f).ToString().GetStableHashCode());
                    float offsety = ((float)rnd2.NextDouble()) * 0.8f * dis;

                    Vector2 b = new Vector2(x + offsetx, y + offsety);
                    // Points whose jittered position falls in a neighbouring cell are dropped.
                    var gPos = RWGCore.Instance.WorldPosToGridPos(b);
                    if (gPos != GridPos)
                    {
                        continue;
                    }

                    RWGBiomeGenerator biomeProvider = RWGCore.Instance.biomeProvider;
                    float height = biomeProvider.GetPreTrimHeightAt(b.x, b.y);
                    if (height < 0)
                    {
                        continue;
                    }

                    var sqrCenter = (int)b.x * (int)b.x + (int)b.y * (int)b.y;
                    if (RWGRules.Instance.CurrentRuleset.MaxGenDistSqr > 0)
                    {
                        if (sqrCenter >= RWGRules.Instance.CurrentRuleset.MaxGenDistSqr)
                        {
                            continue;
                        }
                    }

                    // Points within 192 units of the hub bounds are excluded, the same margin used
                    // for wilderness prefabs.
                    Rect hubArea = new Rect();
                    if (HubGenerator != null)
                    {
                        hubArea = Rect.MinMaxRect(HubGenerator.BoundingBox.xMin - 192, HubGenerator.BoundingBox.yMin - 192,
                        HubGenerator.BoundingBox.xMax + 192, HubGenerator.BoundingBox.yMax + 192);
                    }
                    if (HubGenerator != null)
                    {
                        if (hubArea.Contains(b))
                        {
                            continue;
                        }
                    }
                    // The squared distance must exceed 9216, which means more than 96 units from
                    // the nearest border segment.
                    if (GetDistanceFromClosestEdgeSqr(b) > 96 * 96)
                    {
                        Lot lot = new Lot();
                        // This checks prunedLots, which holds whatever subset the last chunk pass
                        // left.
                        if (!IsPointOnLot(b, out lot))
                        {
                            cellSpawnPoints.Add(b);
                        }
                    }
                }
            }

            // The shuffle is skipped for an empty list.
            if (cellSpawnPoints.Count > 0)
            {
                // Seeded from the cell seed plus the hash of Center, so the order is the same in
                // every run, and AddCaves walks the points in this order.
                XUtils.Shuffle(seed + Center.ToString().GetStableHashCode(), ref cellSpawnPoints);
            }
        }



        #endregion


        /// <summary>
        /// Returns the squared distance to the nearest lot center, using all lots or only the
        /// pruned subset, and records the matched lot in DistLastLot. isOnLot is set by the
        /// center-distance test against HalfSqDist or by containment, and isOnPrefab only by
        /// containment.
        /// </summary>
        public float GetDistDistanceFromLot(Vector2 point, out bool isOnLot, out bool isOnPrefab, bool allLots = false)
        {
            DistLastLot = new Lot();
            isOnLot = false;
            isOnPrefab = false;
            // Returned as is when there are no lots, so callers see a squared distance of
            // 100,000,000.
            float lowest = 100000000;
            // The default is the per-chunk subset. allLots switches to every lot.
            var _lots = prunedLots;
            if (allLots)
            {
                _lots = this.lots;
            }
            for (int i = 0; i < _lots.Count; i++)
            {
                if (_lots[i] == null)
                {
                    continue;
                }
                float dist = DistanceSqr(point, _lots[i].Area.center);

                // Fills a missing HalfSqDist on the shared Lot object, so the value stays set for
                // later queries.
                if (_lots[i].HalfSqDist == 0.0f)
                {
                    _lots[i].HalfSqDist = Vector2.Distance(_lots[i].Area.min, _lots[i].Area.max) * 0.5f;
                }

                // Tracks the smallest squared center distance.
                if (dist < lowest)
                {
                    DistLastLot = _lots[i];
                    lowest = dist;
                }
                // Later matches overwrite earlier ones, so DistLastLot ends up as the last
                // matching lot in list order, not necessarily the nearest.
                if (dist <= _lots[i].HalfSqDist)
                {
                    DistLastLot = _lots[i];
                    isOnLot = true;
                }
                // Containment marks both flags.
                if (_lots[i].Area.Contains(point))
                {
                    isOnPrefab = true;
                    DistLastLot = _lots[i];
                    isOnLot = true;
                }
            }
            return lowest;
        }

        /// <summary>
        /// Same computation as GetDistDistanceFromLot, but it records the match in LastLot instead
        /// of DistLastLot.
        /// </summary>
        public float GetDistanceFromLot(Vector2 point, out bool isOnLot, out bool isOnPrefab, bool allLots = false)
        {
            LastLot = new Lot();
            isOnLot = false;
            isOnPrefab = false;
            float lowest = 100000000;
            var _lots = prunedLots;
            if (allLots)
            {
                _lots = this.lots;
            }
            for (int i = 0; i < _lots.Count; i++)
            {
                if (_lots[i] == null)
                {
                    continue;
                }
                float dist = DistanceSqr(point, _lots[i].Area.center);
                if (_lots[i].HalfSqDist == 0.0f)
                {
                    _lots[i].HalfSqDist = Vector2.Distance(_lots[i].Area.min, _lots[i].Area.max) * 0.5f;
                }

                if (dist < lowest)
                {
                    LastLot = _lots[i];
                    lowest = dist;
                }
                if (dist <= _lots[i].HalfSqDist)
                {
                    LastLot = _lots[i];
                    isOnLot = true;
                }
                if (_lots[i].Area.Contains(point))
                {
                    isOnPrefab = true;
                    LastLot = _lots[i];
                    isOnLot = true;
                }
            }
            return lowest;
        }

        /// <summary>
        /// Returns a marker BlockValue(1) when the point is inside a pruned lot, and Air otherwise.
        /// The first containing lot in list order is returned through lot and LastLot.
        /// </summary>
        public BlockValue GetBlockValueOnLot(Vector2 point, out Lot lot)
        {
            lot = new Lot();
            LastLot = new Lot();
            for (int i = 0; i < prunedLots.Count; i++)
            {
                if (prunedLots[i].Area.Contains(point))
                {
                    lot = prunedLots[i];
                    LastLot = lot;
                    return new BlockValue(1);
                }
            }
            return BlockValue.Air;
        }

        /// <summary>
        /// Tests only the per-chunk prunedLots, and the first containing lot wins. On a miss, lot
        /// is a fresh empty Lot, not null.
        /// </summary>
        public bool IsPointOnLot(Vector2 point, out Lot lot)
        {
            lot = new Lot();
            LastLot = new Lot();
            for (int i = 0; i < prunedLots.Count; i++)
            {
                if (prunedLots[i].Area.Contains(point))
                {
                    lot = prunedLots[i];
                    LastLot = lot;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the squared distance from the point to the nearest border segment, capped at (2
        /// * CellSize)². For example, CellSize 1200 gives a cap of 5,760,000.
        /// </summary>
        public float GetDistanceFromClosestEdgeSqr(Vector2 _point)
        {
            // The cap is also the result when there are no edges.
            float t = Rules.RWGRules.Instance.CurrentRuleset.CellSize * 2;
            t *= t;
            for (int i = 0; i < edges.Count; i++)
            {
                Vector2 a = V2FromV2i(edges[i].PointA);
                Vector2 b = V2FromV2i(edges[i].PointB);
                // Degenerate edges would make DistanceToSegmentSqr divide by a zero length, so
                // they are skipped.
                if (DistanceSqr(a, b) < 1)
                {
                    continue;
                }
                // With the clamping flag set, points beyond an end are measured to that endpoint
                // instead of to the infinite line.
                float trimvalue = (float)DistanceToSegmentSqr(new double[] { a.x, a.y }, new double[] { b.x, b.y }, new double[] { _point.x, _point.y }, true);

                if (trimvalue < t)
                {
                    t = trimvalue;
                }
            }
            return t;
        }

        /// <summary>
        /// The float point is truncated toward zero before the integer overload runs.
        /// </summary>
        public int GetSqrDistanceFromClosestEdge(Vector2 _point)
        {
            return GetSqrDistanceFromClosestEdge(new Vector2i((int)_point.x, (int)_point.y));
        }

        /// <summary>
        /// Integer variant with a smaller cap of CellSize² (1,440,000 for 1200). The result is
        /// truncated to int.
        /// </summary>
        public int GetSqrDistanceFromClosestEdge(Vector2i _point)
        {
            // Returned unchanged when no non-degenerate edge is closer than the cap.
            float t = Rules.RWGRules.Instance.CurrentRuleset.CellSize * Rules.RWGRules.Instance.CurrentRuleset.CellSize;
            for (int i = 0; i < edges.Count; i++)
            {
                Vector2i a = edges[i].PointA;
                Vector2i b = edges[i].PointB;
                if (SqrDistance(a, b) < 1)
                {
                    continue;
                }
                float trimvalue = (float)DistanceToSegmentSqr(new double[] { a.x, a.y }, new double[] { b.x, b.y }, new double[] { _point.x, _point.y }, true);

                if (trimvalue < t)
                {
                    t = trimvalue;
                }
            }
            return (int)t;
        }


        #region Trimming

        /// <summary>
        /// Lets each pruned lot adjust the trim values in turn, and stops at the first lot that
        /// contains the point. Lots checked earlier can already have changed the values in their
        /// blend ring.
        /// </summary>
        public bool AdjustLotTrimming(Vector2 point, ref float trimAmount, ref float terrainHeight, ref float heightAdditive)
        {
            for (int i = 0; i < prunedLots.Count; i++)
            {
                if (prunedLots[i] == null) { continue; }
                // CalculateTrimming returns true only when the point is inside that lot's Area.
                if (prunedLots[i].CalculateTrimming(this, point, ref trimAmount, ref terrainHeight, ref heightAdditive))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same as AdjustLotTrimming but over every lot, not just the chunk subset.
        /// </summary>
        public bool AdjustDistLotTrimming(Vector2 point, ref float trimAmount, ref float terrainHeight, ref float heightAdditive)
        {
            for (int i = 0; i < lots.Count; i++)
            {
                if (lots[i] == null) { continue; }
                if (lots[i].CalculateTrimming(this, point, ref trimAmount, ref terrainHeight, ref heightAdditive))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the chunk's paths whose bounding box holds the point, and stops at the first whose
        /// CalculateTrimming reports an adjustment.
        /// </summary>
        public bool AdjustPathTrimming(Vector2 point, ref float trimAmount, ref float terrainHeight, ref float heightAdditive, bool calculateTrimming)
        {
            bool adjusted = false;
            for (int i = 0; i < currentPaths.Count; i++)
            {
                if (currentPaths[i] == null) { continue; }
                // The bounding box test skips the more expensive trimming call for paths that
                // cannot contain the point.
                if (currentPaths[i].IsInBoundingBox(point))
                {
                    adjusted = currentPaths[i].CalculateTrimming(point, ref trimAmount, ref terrainHeight, ref heightAdditive, calculateTrimming);
                    if (adjusted)
                    {
                        break;
                    }
                }
            }
            return adjusted;
        }

        /// <summary>
        /// Finds the first path that reports the point as covered. It passes throwaway trim values
        /// with calculateTrimming false, so nothing outside is changed, and it returns null when no
        /// path matches.
        /// </summary>
        public PathAbstract GetPath(Vector2 point)
        {
            bool adjusted = false;
            for (int i = 0; i < Paths.Count; i++)
            {
                if (Paths[i] == null) { continue; }
                if (Paths[i].IsInBoundingBox(point))
                {
                    var trimAmount = 1.0f;
                    var forceHeight = 0.0f;
                    var pathHeightAdditive = 0.0f;
                    // The local values are discarded. Only the returned flag is used.
                    adjusted = Paths[i].CalculateTrimming(point, ref trimAmount, ref forceHeight, ref pathHeightAdditive, false);
                    if (adjusted)
                    {
                        return Paths[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Works over every path, not just the chunk's, and leaves footpaths out.
        /// </summary>
        public bool AdjustDistPathTrimming(Vector2 point, ref float trimAmount, ref float terrainHeight, ref float heightAdditive, bool calculateTrimming)
        {
            bool adjusted = false;
            for (int i = 0; i < Paths.Count; i++)
            {
                if (Paths[i] == null) { continue; }
                // Footpaths are skipped here, while AdjustPathTrimming includes them.
                if (Paths[i] is PathFoot) { continue; }
                if (Paths[i].IsInBoundingBox(point))
                {
                    adjusted = Paths[i].CalculateTrimming(point, ref trimAmount, ref terrainHeight, ref heightAdditive, calculateTrimming);
                    if (adjusted)
                    {
                        break;
                    }
                }
            }
            return adjusted;
        }

        /// <summary>
        /// Has no body, so the ref values come back unchanged.
        /// </summary>
        public void AdjustHubTrimming(Vector2 point, ref float trimAmount, ref float terrainHeight, ref float heightAdditive, bool calculateTrimming)
        {
        }

        /// <summary>
        /// Has no body, so the ref values come back unchanged.
        /// </summary>
        public void AdjustDistHubTrimming(Vector2 point, ref float trimAmount, ref float terrainHeight, ref float heightAdditive, bool calculateTrimming)
        {
        }

        /// <summary>
        /// Finds the nearest path segment to a point. Each segment is measured by projection along
        /// its direction, with endpoint distances as the fallback. Once the point lies within the
        /// radius interpolated along the segment, it stops scanning that path.
        /// </summary>
        public PathInfo GetPathInfoFromPoint(Vector2 point, bool allPaths = false)
        {
            PathInfo info = new PathInfo();
            info.distance = 1000000;
            List<PathAbstract> checkPaths = new List<PathAbstract>();
            // Without allPaths it uses the chunk's paths, and it falls back to every path when the
            // chunk has none.
            if (!allPaths)
            {
                checkPaths.Capacity = currentPaths.Count;
                checkPaths.AddRange(currentPaths);
                if (currentPaths.Count == 0)
                {
                    checkPaths.AddRange(Paths);
                }
            }
            else
            {
                checkPaths.Capacity = Paths.Count;
                checkPaths.AddRange(Paths);
            }

            // With no paths, the result has HasData false and distance 1000000.
            if (checkPaths == null || checkPaths.Count < 1)
            {
                return info;
            }

            // Paths are scanned from the end of the list, so the ones added last are checked
            // first.
            for (int currentPathIndex = checkPaths.Count - 1; currentPathIndex >= 0; currentPathIndex--)
            {
                var currentPath = checkPaths[currentPathIndex];
                // Paths whose bounding box misses the point are skipped entirely.
                if (!currentPath.IsInBoundingBox(point))
                {
                    continue;
                }
                // Stops one short of the last point, because each step uses a pair of points.
                for (int currentPathPointIndex = 0; currentPathPointIndex < currentPath.Points.Count - 1; currentPathPointIndex++)// loop through all points
                {
                    var currentPathPoint = currentPath.Points[currentPathPointIndex];
                    if (currentPathPointIndex + 1 == currentPath.Points.Count)
                        continue;
                    var nextPathPoint = currentPath.Points[currentPathPointIndex + 1];

                    info.pathPointA = currentPathPoint;
                    info.pathPointB = nextPathPoint;
                    info.pathPointAIndex = currentPathPointIndex;
                    info.pathPointBIndex = currentPathPointIndex + 1;

                    Vector2 p;
                    // Returns 1000000 when the point projects outside the segment's span along the
                    // normal, and otherwise the squared perpendicular distance.
                    float lineDistance = DistanceToLineSqr(point, currentPathPoint.Point, nextPathPoint.Point, currentPathPoint.Normal, out p);

                    info.pointIsOnPointA = false;
                    info.pointIsOnPointB = false;

                    info.lastPointOnLine = p;
                    // This is a ratio of squared lengths: a point projected halfway along a
                    // 10-unit segment gives 25 / 100 = 0.25.
                    info.lastPointOnLineNormalizedDistance = Mathf.Clamp(DistanceSqr(p, currentPathPoint.Point) / DistanceSqr(nextPathPoint.Point, currentPathPoint.Point), 0, 1);

                    // River paths skip the endpoint fallback, so a point outside a river segment's
                    // span keeps the 1000000 value.
                    if (!currentPath.Type.Equals(PathType.River) && lineDistance == 1000000) // no definitive match, can be at the edge
                    {
                        if (lineDistance > currentPathPoint.RadiusSqr)
                        {
                            lineDistance = DistanceSqr(currentPathPoint.Point, point);
                            info.pointIsOnPointA = true;
                            info.pointIsOnPointB = false;
                        }
                        if (lineDistance > nextPathPoint.RadiusSqr)
                        {
                            lineDistance = DistanceSqr(nextPathPoint.Point, point);
                            info.pointIsOnPointA = false;
                            info.pointIsOnPointB = true;
                        }
                    }
                    // A segment replaces the current best only when it is strictly closer.
                    if (lineDistance < info.distance)
                    {
                        info.path = currentPath;
                        info.HasData = true;
                        info.distance = lineDistance;
                        // Uses the two positions as vectors from the origin, not relative to the
                        // segment.
                        info.pointIsOnRight = ZeroCrossProduct(p, point) > 0;
                        // The squared radius is interpolated between the segment's two points.
                        // RadiusSqr 16 and 36 with a ratio of 0.25 give 21.
                        var adjustedLineDistance = currentPathPoint.RadiusSqr + info.lastPointOnLineNormalizedDistance * (nextPathPoint.RadiusSqr - currentPathPoint.RadiusSqr);
                        // A zero-length segment gives NaN, which Mathf.Clamp passes through, so
                        // the path's own RadiusSqr is used instead.
                        if (float.IsNaN(info.lastPointOnLineNormalizedDistance))
                        {
                            adjustedLineDistance = currentPath.RadiusSqr;
                        }
                        // The boundary counts as on the path.
                        if (lineDistance <= adjustedLineDistance)
                        {
                            info.isOnPath = true;
                            // This exits only this path's segment loop. Earlier paths in the list
                            // are still scanned and can replace the result only with a strictly
                            // smaller distance.
                            break; // Bail out because we found a good sg point, no need to waste cpu time
                        }
                    }

                    if (info.isOnPath) // Found a good sg point, no need to waste cpu time
                        break;
                }
            }
            return info;
        }

        /// <summary>
        /// Returns the edge with the smallest segment distance to the point, up to 1000. Edges
        /// longer than the distance from their PointA to the point are skipped. When nothing
        /// qualifies, it returns a default Edge with every point at zero.
        /// </summary>
        private Edge GetClosestEdge(Vector2 a)
        {
            float dist = 1000;
            Edge p_Edge = new Edge();
            for (int i = 0; i < edges.Count; i++)
            {
                var ABalpha = new Vector2(edges[i].PointA.x, edges[i].PointA.y)
                    * Rules.RWGRules.Instance.CurrentRuleset.CellSize;

                var ABbeta = new Vector2(edges[i].PointB.x, edges[i].PointB.y)
                    * Rules.RWGRules.Instance.CurrentRuleset.CellSize;

                var d = Vector2.Distance(ABalpha, ABbeta);
                var h = Vector2.Distance(ABalpha, a);

                // The edge is skipped when its length exceeds the distance from its first vertex
                // to the point.
                if (d > h)
                {
                    continue;
                }

                var distance = DistanceToSegment(ABalpha, ABbeta, a);
                if (distance <= dist)
                {
                    p_Edge = edges[i];
                    dist = distance;
                }
            }
            return p_Edge;
        }

        /// <summary>
        /// Works on the raw Voronoi edges, scaled to world units. It returns null with dist 1000
        /// when no edge is within 1000, or when every edge was skipped by the length test.
        /// </summary>
        public DalviRix.Mathematics.VoronoiEdge GetClosestEdge(Vector2 point, out float dist)
        {
            dist = 1000;
            DalviRix.Mathematics.VoronoiEdge e = null;
            // This local array shadows the edges field, so the chained edge list is not used here.
            var edges = LocalGraph.Edges.ToArray<DalviRix.Mathematics.VoronoiEdge>();
            for (int i = 0; i < edges.Length; i++)
            {
                Vector2 ABalpha = (edges[i].VVertexA.ToVector2() * Rules.RWGRules.Instance.CurrentRuleset.CellSize);
                Vector2 ABbeta = (edges[i].VVertexB.ToVector2() * Rules.RWGRules.Instance.CurrentRuleset.CellSize);

                var d = Vector2.Distance(ABalpha, ABbeta);
                var h = Vector2.Distance(ABalpha, point);
                if (d > h)
                {
                    continue;
                }

                var distance = DistanceToSegment(ABalpha, ABbeta, point);
                if (distance <= dist)
                {
                    e = edges[i];
                    dist = distance;
                }
            }
            return e;
        }

        /// <summary>
        /// Projects p onto the segment along a direction vector, named normal here. It returns the
        /// squared distance to the projected point, or 1000000 when p falls outside the segment's
        /// span. Example: a (0, 0), b (10, 0), normal (1, 0), p (4, 3) projects to (4, 0) and
        /// returns 9.
        /// </summary>
        private float DistanceToLineSqr(Vector2 p, Vector2 a, Vector2 b, Vector2 normal, out Vector2 pointOnLine)
        {
            float minA = Vector2.Dot(normal, a);
            float minB = Vector2.Dot(normal, b);
            float val = Vector2.Dot(normal, p);
            // This placement is exact only when normal has unit length and is parallel to the
            // segment.
            pointOnLine = a + normal * (val - minA);
            float lowest = 1000000;

            // The span test needs dot(normal, b) ≥ dot(normal, a), meaning the direction points
            // from a to b. Otherwise every point returns the sentinel.
            if (val < minA || val > minB)
            {
                return lowest;
            }
            lowest = SqrDistance(pointOnLine, p);
            return lowest;
        }

        /// <summary>
        /// Gives a.y * b.x - a.x * b.y, the negated 2D cross product. For example, a (1, 0) and b
        /// (0, 1) give -1.
        /// </summary>
        private static float ZeroCrossProduct(Vector2 a, Vector2 b)
        {
            return -a.x * b.y + a.y * b.x;

        }

        /// <summary>
        /// Float wrapper that clamps to the segment ends and returns a non-squared distance.
        /// </summary>
        private float DistanceToSegment(Vector2 a, Vector2 b, Vector2 c)
        {
            return (float)DistanceToSegment(new double[] { a.x, a.y }, new double[] { b.x, b.y }, new double[] { c.x, c.y }, true);
        }

        /// <summary>
        /// Rise over run between the two points. Equal x values give a division by zero, which
        /// yields an infinity or NaN in float arithmetic.
        /// </summary>
        private float FindSlope(Vector2 el, Vector2 u)
        {
            return (el.y - u.y) / (el.x - u.x);
        }

        /// <summary>
        /// Dot product of (d - u) and (v - d). It is positive when v lies beyond d in the direction
        /// from u to d.
        /// </summary>
        private double Product(double[] u, double[] d, double[] v)
        {
            double[] UD = new double[2];
            double[] DV = new double[2];

            UD[0] = d[0] - u[0];
            UD[1] = d[1] - u[1];
            DV[0] = v[0] - d[0];
            DV[1] = v[1] - d[1];

            double Prod = UD[0] * DV[0] + UD[1] * DV[1];
            return Prod;
        }

        /// <summary>
        /// z component of (d - u) × (v - u). Its sign gives the side of line u→d that v is on, and
        /// its size is twice the triangle's area.
        /// </summary>
        private double ZeroCrossProduct(double[] u, double[] d, double[] v)
        {
            double[] UD = new double[2];
            double[] UV = new double[2];

            UD[0] = d[0] - u[0];
            UD[1] = d[1] - u[1];
            UV[0] = v[0] - u[0];
            UV[1] = v[1] - u[1];

            double ZCross = UD[0] * UV[1] - UD[1] * UV[0];
            return ZCross;
        }

        /// <summary>
        /// Squared distance from v to segment u–d when clamping, or to the infinite line otherwise.
        /// Example: u (0, 0), d (10, 0), v (15, 3) is beyond d, giving 5² + 3² = 34. v (4, 3) is
        /// between the ends, giving 30² / 100 = 9.
        /// </summary>
        private double DistanceToSegmentSqr(double[] u, double[] d, double[] v, bool sqr)
        {
            double ZP = ZeroCrossProduct(u, d, v);
            // Squared perpendicular distance: cross² / |d - u|². A zero-length segment divides by
            // zero, which is why callers skip degenerate edges.
            double y = (ZP * ZP) / QuadDistance(u, d);
            // Points before u or beyond d are measured to that endpoint instead of to the line.
            if (sqr)
            {
                double a = Product(u, d, v);

                if (a > 0)
                {
                    return QuadDistance(d, v);
                }

                double b = Product(d, u, v);

                if (b > 0)
                {
                    return QuadDistance(u, v);
                }
            }
            return Math.Abs(y);
        }

        /// <summary>
        /// Non-squared version of DistanceToSegmentSqr. The perpendicular part is cross / |d - u|,
        /// returned as an absolute value.
        /// </summary>
        private double DistanceToSegment(double[] u, double[] d, double[] v, bool sqr)
        {
            double ZP = ZeroCrossProduct(u, d, v);
            double y = ZP / Distance(u, d);

            if (sqr)
            {
                double a = Product(u, d, v);

                if (a > 0)
                {
                    return Distance(d, v);
                }

                double b = Product(d, u, v);

                if (b > 0)
                {
                    return Distance(u, v);
                }
            }
            return Math.Abs(y);
        }

        /// <summary>
        /// Float squared distance, used for Vector2 points and exit distances.
        /// </summary>
        private float SqrDistance(Vector2 a, Vector2 b)
        {
            float sqrDistance = 0;
            Vector2 temp = a - b;
            sqrDistance = temp.x * temp.x + temp.y * temp.y;
            return sqrDistance;
        }

        /// <summary>
        /// Integer squared distance. Differences above 46,340 on a single axis overflow int.
        /// </summary>
        private int SqrDistance(Vector2i a, Vector2i b)
        {
            int sqrDistance = 0;
            Vector2i temp = a - b;
            sqrDistance = temp.x * temp.x + temp.y * temp.y;
            return sqrDistance;
        }

        /// <summary>
        /// Euclidean length of u - d.
        /// </summary>
        private double Distance(double[] u, double[] d)
        {
            double x = u[0] - d[0];
            double y = u[1] - d[1];
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Squared length of u - d, without the square root.
        /// </summary>
        private double QuadDistance(double[] u, double[] d)
        {
            double x = u[0] - d[0];
            double y = u[1] - d[1];
            return (x * x + y * y);
        }

        /// <summary>
        /// Always gives the same value for a cell, because the RNG seed depends only on seed and
        /// Center.
        /// </summary>
        public float GetUniqueFloat()
        {
            int intY = Center.ToString().GetStableHashCode();
            RNG rng = new RNG(seed + intY);
            return (float)rng.NextDouble();
        }

        /// <summary>
        /// Forwards with modifier 0.
        /// </summary>
        public int GetUniqueIntInRange(int min, int max)
        {
            return GetUniqueIntInRange(min, max, 0);
        }

        /// <summary>
        /// The seed depends on min + max, so any two calls whose bounds sum to the same value get
        /// the same draw for this cell. AddCaves and AddWildernessPrefabs use this helper.
        /// </summary>
        public int GetUniqueIntInRange(int min, int max, int modifier)
        {
            int intY = Center.ToString().GetStableHashCode();
            // modifier is not part of this seed. GetRandomInt is the variant that mixes it in.
            RNG rng = new RNG(seed + intY + min + max);
            return rng.NextInt(min, max);
        }

        /// <summary>
        /// Like GetUniqueIntInRange, but the seed uses modifier instead of the bounds, so different
        /// modifiers give independent draws.
        /// </summary>
        public int GetRandomInt(int min, int max, int modifier)
        {
            int intY = Center.ToString().GetStableHashCode();
            RNG rng = new RNG(seed + intY + modifier);
            return rng.NextInt(min, max);
        }

        /// <summary>
        /// A fixed per-cell float, varied by offset.
        /// </summary>
        public float GetUniqueFloat(int offset)
        {
            int intY = Center.ToString().GetStableHashCode();
            RNG rng = new RNG(seed + intY + offset);
            return (float)rng.NextDouble();
        }

        /// <summary>
        /// Tests the point against the local graph's corner list, scaled to world units inside
        /// IsPointInsideShape.
        /// </summary>
        public bool IsPointInPoly(Vector2 point)
        {
            var corners = LocalGraph.Corners.ToArray();
            return IsPointInsideShape(corners, point);
        }

        /// <summary>
        /// Winding test: it sums the signed angle each corner-to-next-corner pair subtends at the
        /// point, and calls the point inside when the total exceeds 180°. A point inside a square
        /// gives four turns of 90° (360°), and one outside gives about 0°. The corners must be in
        /// polygon order.
        /// </summary>
        public bool IsPointInsideShape(DalviRix.Mathematics.Vector[] corners, Vector2 point)
        {
            float angle = 0f;

            for (int i = 0; i < corners.Length; i++)
            {
                float x = point.x - (corners[i].ToVector2().x * Rules.RWGRules.Instance.CurrentRuleset.CellSize);
                float y = point.y - (corners[i].ToVector2().y * Rules.RWGRules.Instance.CurrentRuleset.CellSize);
                float nextX = point.x - (corners[(i + 1) % corners.Length].ToVector2().x * Rules.RWGRules.Instance.CurrentRuleset.CellSize);
                float nextY = point.y - (corners[(i + 1) % corners.Length].ToVector2().y * Rules.RWGRules.Instance.CurrentRuleset.CellSize);

                // The signed angle from this corner to the next, as seen from the point.
                angle += Mathf.Atan2(x * nextY - y * nextX, x * nextX + y * nextY) * Mathf.Rad2Deg;
            }
            // The absolute value accepts either winding direction.
            return (Mathf.Abs(angle) > 180f);
        }

        /// <summary>
        /// One rectangular plot in world XZ with the prefab that stands on it. It is used for hub
        /// lots and wilderness lots, for terrain flattening, and for saving.
        /// </summary>
        public class Lot
        {
            /// <summary>
            /// Written as a 4-byte int, unlike HubCell's 1-byte version.
            /// </summary>
            public const int Version = 1;

            public bool Owned;

            public Vector2 MinCorner;
            public Vector2 MaxCorner;
            /// <summary>
            /// Added to the prefab's rotationToFaceNorth to give the number of RotateY calls in
            /// Read.
            /// </summary>
            public int RoadDirection;

            public PathAbstract Driveway;

            public Rect Area;
            /// <summary>
            /// A world Y value. For wilderness lots it is terrain plus BaseHeight, and
            /// CalculateTrimming subtracts BaseHeight again.
            /// </summary>
            public float Height;
            public string PrefabName;
            public Prefab Prefab;
            public Vector3i PrefabSpawnPos;
            public Vector3i Center;
            public LotType Type;

            public bool FlattenGround;
            public TownshipType Township;

            /// <summary>
            /// Half the diagonal length, despite the name. It is filled lazily wherever it is found
            /// to be zero.
            /// </summary>
            public float HalfSqDist;

            /// <summary>
            /// Flattens terrain under a lot and blends the area around it. Inside the Area it
            /// forces the lot height. Within one full diagonal of the center it pulls terrain
            /// toward the lot height. It returns true only for points inside the Area, so callers
            /// stop at the first containing lot.
            /// </summary>
            public virtual bool CalculateTrimming(HubCell hubCell, Vector2 _point, ref float trimAmount, ref float terrainHeight, ref float heightAdditive)
            {
                bool inThis = Area.Contains(_point);

                // Squared distance, compared below with the squared full diagonal (2 *
                // HalfSqDist)².
                float dist = DistanceSqr(_point, Area.center);

                if (HalfSqDist == 0.0f)
                {
                    HalfSqDist = Vector2.Distance(Area.min, Area.max) * 0.5f;
                }

                // Points more than one diagonal from the center are left untouched.
                if (dist > (HalfSqDist * 2 * (HalfSqDist * 2)))
                {
                    return false;
                }

                // Inside the lot the height is forced: hub lots use the hub generator's height, so
                // HubGenerator must be set, and wilderness lots use their own Height.
                if (inThis && FlattenGround)
                {
                    // Only wilderness lots use their own stored height.
                    if (!Township.Equals(TownshipType.Wilderness))
                    {
                        terrainHeight = hubCell.HubGenerator.Height - RWGTerrainGenerator.BaseHeight - 0.5f;
                    }
                    else
                    {
                        terrainHeight = Height - RWGTerrainGenerator.BaseHeight - 0.5f;
                    }
                    trimAmount = 1;
                    heightAdditive = 0f;
                }
                else if (dist <= (HalfSqDist * 2 * (HalfSqDist * 2)) && FlattenGround)
                {
                    // A lot with Height 0 still gets the -0.5 additive, but its terrain height is
                    // not blended.
                    if (Height != 0)
                    {
                        var radiiSqr = (HalfSqDist * HalfSqDist);
                        // Blend factor example: diagonal 36 and a point 18 from the center give
                        // 324 / 1296 = 0.25, squared to 0.0625. Terrain 20 above the lot then
                        // becomes 1.25 above it.
                        float dA = Mathf.Clamp(dist / (HalfSqDist * 2 * (HalfSqDist * 2)), 0f, 1f);
                        trimAmount = dA;
                        trimAmount *= trimAmount;
                        // Height is truncated to an int before BaseHeight is subtracted.
                        float lotBaseHeight = ((int)Height - RWGTerrainGenerator.BaseHeight);
                        float heightAboveLot = terrainHeight - lotBaseHeight;
                        heightAboveLot *= trimAmount;
                        terrainHeight = lotBaseHeight + heightAboveLot;
                        trimAmount = 1;
                    }
                    // The value is set only inside the blend ring and only for lots that flatten.
                    heightAdditive = -0.5f;
                }

                // Returns false in the blend ring even though the ref values may have changed.
                return inThis;
            }

            /// <summary>
            /// Field order here is the exact order Read consumes. Driveway is written without a
            /// type tag, so it is read back as a plain PathAbstract.
            /// </summary>
            public void Write(BinaryWriter _bw)
            {
                // Four-byte version, so the Lot format can change independently of HubCell's.
                _bw.Write(Version);

                _bw.Write(Owned);
                _bw.Write(MinCorner.x);
                _bw.Write(MinCorner.y);
                _bw.Write(MaxCorner.x);
                _bw.Write(MaxCorner.y);
                _bw.Write(RoadDirection);

                // Presence flag that Read checks before reading driveway data.
                bool hasDriveway = Driveway != null;
                _bw.Write(hasDriveway);
                if (hasDriveway)
                {
                    Driveway.Write(_bw);
                }

                // Stores the min corner and size, which the Rect constructor in Read takes in the
                // same order.
                _bw.Write(Area.min.x);
                _bw.Write(Area.min.y);
                _bw.Write(Area.size.x);
                _bw.Write(Area.size.y);

                _bw.Write(Height);

                // BinaryWriter.Write(string) throws on null, so a missing name is written as an
                // empty string. The field itself is also changed.
                if (PrefabName == null)
                {
                    PrefabName = String.Empty;
                }
                _bw.Write(PrefabName);

                _bw.Write(PrefabSpawnPos.x);
                _bw.Write(PrefabSpawnPos.y);
                _bw.Write(PrefabSpawnPos.z);

                _bw.Write(Center.x);
                _bw.Write(Center.y);
                _bw.Write(Center.z);
                _bw.Write((int)Type);
                _bw.Write(FlattenGround);
                _bw.Write((int)Township);

                _bw.Write(HalfSqDist);
            }

            /// <summary>
            /// Restores the fields in Write's order. Unless the process is a network client, it
            /// then loads and rotates the prefab, derives its spawn position and center from the
            /// township, and registers a trader area when the prefab asks for one.
            /// </summary>
            public void Read(BinaryReader _br)
            {
                // Version 0 leaves every field unchanged.
                int version = _br.ReadInt32();
                if (version > 0)
                {
                    Owned = _br.ReadBoolean();
                    MinCorner = new Vector2(_br.ReadSingle(), _br.ReadSingle());
                    MaxCorner = new Vector2(_br.ReadSingle(), _br.ReadSingle());
                    RoadDirection = _br.ReadInt32();

                    // Only present when Write found a driveway.
                    bool hasDriveway = _br.ReadBoolean();
                    if (hasDriveway)
                    {
                        Driveway = new PathAbstract();
                        Driveway.Read(_br);
                    }

                    // Min corner x, y, then size x, y, as written.
                    Area = new Rect(new Vector2(_br.ReadSingle(), _br.ReadSingle()), new Vector2(_br.ReadSingle(),
                        _br.ReadSingle()));
                    Height = _br.ReadSingle();

                    PrefabName = _br.ReadString();

                    PrefabSpawnPos = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());

                    Center = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
                    Type = (LotType)_br.ReadInt32();
                    FlattenGround = _br.ReadBoolean();
                    Township = (TownshipType)_br.ReadInt32();

                    HalfSqDist = _br.ReadSingle();

                    // Prefab placement and trader areas are set up only when the network layer
                    // does not report this process as a client.
                    if (Steam.Network.IsClient == false)
                    {
                        if (PrefabName != null)
                        {
                            if (PrefabName.Length > 0)
                            {
                                if (Prefab == null)
                                {
                                    // Runs only when no Prefab is attached yet, so a lot that
                                    // already has one keeps its existing position and rotation.
                                    var _prefab = RWGCore.Instance.PrefabDecorator.GetPrefab(PrefabName);
                                    Prefab = _prefab.Clone();
                                    var b = RoadDirection;
                                    // The loop calls RotateY(false) rotationToFaceNorth +
                                    // RoadDirection times. For example, 1 and 2 give three calls.
                                    for (int i = 0; i < Prefab.rotationToFaceNorth + b; i++)
                                    {
                                        Prefab.RotateY(false);
                                    }

                                    // Wilderness lots put the prefab at the Area's min corner,
                                    // which is where AddWildernessPrefabs anchored the lot.
                                    if (Township.Equals(TownshipType.Wilderness))
                                    {
                                        PrefabSpawnPos = new Vector3i(Area.min.x, Height, Area.min.y);
                                    }
                                    else if (Township.Equals(TownshipType.Rural))
                                    {
                                        // rural lots keep the stored spawn position
                                    }
                                    else if (Township.Equals(TownshipType.None))
                                    {
                                        // None and City lots center the rotated prefab in the
                                        // Area, using integer halving of its size.
                                        PrefabSpawnPos = new Vector3i(Area.center.x - Prefab.size.x / 2, Height,
                                            Area.center.y - Prefab.size.z / 2);
                                    }
                                    else if (Township.Equals(TownshipType.City))
                                    {
                                        PrefabSpawnPos = new Vector3i(Area.center.x - Prefab.size.x / 2, Height,
                                            Area.center.y - Prefab.size.z / 2);
                                    }
                                    else
                                    {
                                        // Town and Any lots anchor at the min corner. Rural lots
                                        // keep the spawn position read from the stream.
                                        PrefabSpawnPos = new Vector3i(Area.xMin, Height, Area.yMin);
                                    }

                                    // The center uses the Area center with Height truncated to an
                                    // int.
                                    Center = new Vector3i(Area.center.x, (int)Height, Area.center.y);
                                }
                                // Adds a trader area only if none exists yet at the spawn
                                // position, so reading the same lot again does not register it
                                // twice.
                                if (Prefab.bTraderArea && GameManager.Instance.World.GetTraderAreaAt(PrefabSpawnPos) == null)
                                {
                                    GameManager.Instance.World.AddTraderArea(new TraderArea(PrefabSpawnPos, Prefab.size, Prefab.TraderAreaProtect, Prefab.TraderAreaTeleportCenter, Prefab.TraderAreaTeleportSize));
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Private 2D squared distance, so Lot does not depend on HubCell's helpers.
            /// </summary>
            private float DistanceSqr(Vector2 pointA, Vector2 pointB)
            {
                float sqrDistance = 0;
                Vector2 temp = pointA - pointB;
                sqrDistance = temp.x * temp.x + temp.y * temp.y;
                return sqrDistance;
            }
        }

        #endregion

        /// <summary>
        /// Comparison source for List.Sort. It orders 3D hub exits by squared XZ distance to
        /// TargetPoint, nearest first, and reads HubCell's DistanceSqr through _cell.
        /// </summary>
        private sealed class ExitPointComparer
        {
            public Vector2 TargetPoint;
            public HubCell _cell;

            /// <summary>
            /// The y component (height) is ignored, so only the horizontal distance decides the
            /// order.
            /// </summary>
            public int ClassComparer(Vector3 o, Vector3 p)
            {
                var y = _cell.DistanceSqr(TargetPoint, new Vector2(o.x, o.z));

                return (y.CompareTo(_cell.DistanceSqr(TargetPoint, new Vector2(p.x, p.z))));
            }
        }
    }
}
