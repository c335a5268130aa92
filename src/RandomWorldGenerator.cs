/*
 * Maps world positions onto a grid of randomly shifted cells (HubCell) and keeps each cell in
 * memory and on disk. A world position is divided by CellSize and floored to a grid cell. The
 * shifted points of that cell and its eight neighbours are searched for the nearest one. That cell
 * is then taken from BiomeCache, read from its per-seed file, or generated with
 * GenerateVoronoiGraph (and optionally GenerateDetails) and written out. Each shifted point comes
 * from System.Random seeded with the seed plus a stable hash of the grid position text, and is
 * kept in BiomeOffsetCache. XUtils holds standalone geometry and shuffling helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using DalviRix.Mathematics;
using RWG2;
using RWG2.MathUtils;
using RWG = RWG2.Rules;

public class RandomWorldGenerator
{
    /// <summary>
    /// Assigned by the constructor, so it refers to the most recently constructed generator.
    /// </summary>
    public static RandomWorldGenerator Instance;

    /// <summary>
    /// The seed used for cell offsets, file names and Voronoi generation. The world-position
    /// lookups replace it whenever they are passed a non-zero seed.
    /// </summary>
    int currentSeed;  

    public static class XUtils
    {
        /// <summary>
        /// Fisher–Yates shuffle: each step swaps position n with a random index in [0, n]. The same
        /// seed and list length always give the same permutation, and lists with 0 or 1 items are
        /// left unchanged.
        /// </summary>
        public static void Shuffle<T>(int seed, ref List<T> list)
        {
            System.Random rng = new System.Random(seed);
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = rng.Next(0, n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        public static float DistanceSqr(UnityEngine.Vector3 pointA, UnityEngine.Vector3 pointB)
        {
            UnityEngine.Vector3 offset = pointA - pointB;
            return (offset.x * offset.x) + (offset.y * offset.y) + (offset.z * offset.z);
        }

        /// <summary>
        /// Treats each edge's PointA as one polygon vertex, so the edges must be listed in boundary
        /// order. PointB is ignored.
        /// </summary>
        public static bool IsPointInPoly(UnityEngine.Vector2 point, List<HubCell.Edge> _edges)
        {
            var edgePoints = new List<UnityEngine.Vector2>();
            for(var i = 0; i < _edges.Count; i++)
                edgePoints.Add(new UnityEngine.Vector2(_edges[i].PointA.x, _edges[i].PointA.y));
            return IsPointInPoly(point, edgePoints.ToArray());
        }
        /// <summary>
        /// Even–odd ray test. Each edge that straddles point.y and crosses it to the left of
        /// point.x toggles the result. A point exactly equal to a vertex counts as inside. An empty
        /// array returns false. Because the straddle test needs one end strictly below point.y and
        /// the other at or above it, horizontal edges never reach the division.
        /// </summary>
        public static bool IsPointInPoly(UnityEngine.Vector2 point, UnityEngine.Vector2[] poly)
        {
            bool result = false;
            int j = poly.Length - 1;
            for (int i = 0; i < poly.Length; i++)
            {
                if(poly[i] == point)
                {
                    result = true;
                    break;
                }

                // For the square (0,0),(2,0),(2,2),(0,2) and point (1,1), the edges through x=0
                // and x=2 straddle y=1. Only the x=0 crossing lies left of x=1, so there is one
                // toggle and the result is inside.
                if (((poly[i].y < point.y && poly[j].y >= point.y) || (poly[j].y < point.y && poly[i].y >= point.y)))
                {
                    if ((poly[i].x + (point.y - poly[i].y) / (poly[j].y - poly[i].y) * (poly[j].x - poly[i].x)) < point.x)
                        result = !result;
                }
                j = i;
            }
            return result;
        }

        /// <summary>
        /// Same even–odd test as the Vector2 overload, with each vertex converted through
        /// ToVector2.
        /// </summary>
        public static bool IsPointInPoly(UnityEngine.Vector2 point, DalviRix.Mathematics.Vector[] poly)
        {
            bool result = false;
            int j = poly.Length - 1;
            for (int i = 0; i < poly.Length; i++)
            {
                var input = poly[i].ToVector2();
                var previous = poly[j].ToVector2();
                if (input == point)
                {
                    result = true;
                    break;
                }

                if (((input.y < point.y && previous.y >= point.y) || (previous.y < point.y && input.y >= point.y)))
                {
                    if ((input.x + (point.y - input.y) / (previous.y - input.y) * (previous.x - input.x)) < point.x)
                        result = !result;
                }
                j = i;
            }
            return result;
        }

        /// <summary>
        /// Unit direction from pointB towards pointA. For A=(3,0), B=(1,0) this gives (1,0).
        /// </summary>
        public static UnityEngine.Vector2 GetLineNormalForward(UnityEngine.Vector2 pointA, UnityEngine.Vector2 pointB)
        {
            UnityEngine.Vector2 result = pointA - pointB;
            result.Normalize();
            return result;
        }

        public static UnityEngine.Vector2 GetLineNormalBackward(UnityEngine.Vector2 pointA, UnityEngine.Vector2 pointB)
        {
            UnityEngine.Vector2 result = GetLineNormalForward(pointA, pointB);
            result = new UnityEngine.Vector2(-result.x, -result.y);
            return result;
        }

        /// <summary>
        /// Rotates the forward direction 90° counterclockwise in a y-up frame: forward (1,0)
        /// becomes (0,1).
        /// </summary>
        public static UnityEngine.Vector2 GetLineNormalRight(UnityEngine.Vector2 pointA, UnityEngine.Vector2 pointB)
        {
            UnityEngine.Vector2 result = GetLineNormalForward(pointA, pointB);
            result = new UnityEngine.Vector2(-result.y, result.x);
            return result;
        }

        /// <summary>
        /// Rotates the forward direction 90° clockwise: forward (1,0) becomes (0,-1).
        /// </summary>
        public static UnityEngine.Vector2 GetLineNormalLeft(UnityEngine.Vector2 pointA, UnityEngine.Vector2 pointB)
        {
            UnityEngine.Vector2 result = GetLineNormalForward(pointA, pointB);
            result = new UnityEngine.Vector2(result.y, -result.x);
            return result;
        }

        public static float DistSqr(UnityEngine.Vector2 pointA, UnityEngine.Vector2 pointB)
        {
            float dist = 0f;
            UnityEngine.Vector2 off = pointA - pointB;
            dist = (off.x * off.x) + (off.y * off.y);
            return dist;
        }

        /// <summary>
        /// Integer squared distance. Large offsets can overflow int, which wraps silently in the
        /// default unchecked context.
        /// </summary>
        public static int DistSqr(Vector2i pointA, Vector2i pointB)
        {
            int dist = 0;
            Vector2i off = pointA - pointB;
            dist = (off.x * off.x) + (off.y * off.y);
            return dist;
        }

        public static UnityEngine.Vector2 GetLineNormalRight(UnityEngine.Vector2 pointA)
        {
            return new UnityEngine.Vector2(-pointA.y, pointA.x);
        }

        public static UnityEngine.Vector2 GetLineNormalLeft(UnityEngine.Vector2 pointA)
        {
            return new UnityEngine.Vector2(pointA.y, -pointA.x);
        }

        public static UnityEngine.Vector2 GetLineNormalBackward(UnityEngine.Vector2 pointA)
        {
            return new UnityEngine.Vector2(-pointA.x, -pointA.y);
        }

    }

    public static float TerrainDetailSpacing = 0.001953125f;
    public int Seed
    {
        get
        {
            return currentSeed;
        }
    }


    /// <summary>
    /// Cells keyed by their shifted centre in grid units (world position divided by CellSize).
    /// Lookups must match that float key exactly.
    /// </summary>
    public Dictionary<UnityEngine.Vector2, HubCell> BiomeCache;
    public Dictionary<UnityEngine.Vector2, HubCell> DistBiomeCache;
    public Dictionary<byte, BiomeDefinition> BiomeDefinitions;
    public WorldBiomes WorldBiomes;

    /// <summary>
    /// Shifted cell centres keyed by integer grid position. This cache is cleared together with
    /// BiomeCache when the cell limit is exceeded.
    /// </summary>
    public Dictionary<Vector2i, UnityEngine.Vector2> BiomeOffsetCache;
    public BezierCurve Bezier;

    public DynamicPrefabDecorator PrefabDecorator;
    public BiomeGeneratorFromBiomeCellData biomeProvider;

    public bool IsDebugMode = false;

    public TGMAbstract TerrainMap;

    /// <summary>
    /// The provider is cast explicitly to BiomeGeneratorFromBiomeCellData, so any other
    /// IBiomeProvider type throws InvalidCastException here. Every biome in biomes.xml is indexed
    /// by m_Id, and a duplicate id makes Add throw.
    /// </summary>
    public RandomWorldGenerator(int _seed, DynamicPrefabDecorator _dynamicDecorator, IBiomeProvider _provider, TGMAbstract _terrain, bool _isDebugMode = false)
    {
        currentSeed = _seed;
        TerrainMap = _terrain;
        PrefabDecorator = _dynamicDecorator;
        biomeProvider = (BiomeGeneratorFromBiomeCellData)_provider;

        Instance = this;

        IsDebugMode = _isDebugMode;

        BiomeCache = new Dictionary<UnityEngine.Vector2, HubCell>();
        BiomeDefinitions = new Dictionary<byte, BiomeDefinition>();
        WorldBiomes = new WorldBiomes(new XmlFile(Utils.GetGameDir("Data/Config"), "biomes.xml").XmlDoc, true);
        BiomeOffsetCache = new Dictionary<Vector2i, UnityEngine.Vector2>();
        Bezier = new BezierCurve();

        foreach (var id in WorldBiomes.GetBiomeMap().Keys)
        {
            var biomeDef = WorldBiomes.GetBiomeMap()[id];
            BiomeDefinitions.Add(biomeDef.m_Id, biomeDef);
        }

    }

    /// <summary>
    /// Half-extent defaults to 10 cells. Otherwise it is GenerationDistanceFromCenter / 1000,
    /// truncated: a radius of 4000 gives x and y from -4 to 3, which is 64 cells. A radius of 2500
    /// gives 2.
    /// </summary>
    void GenerateBiomes()
    {
        var offset = new UnityEngine.Vector2(10, 10);
        float BuildRadius = RWG.RWGRules.Instance.CurrentRuleset.GenerationDistanceFromCenter;
        if(BuildRadius > 0)
        {
            offset = new UnityEngine.Vector2(BuildRadius / 1000, BuildRadius / 1000);
        }

        for (var x = -(int)offset.x; x < (int)offset.x; x++)
            for (var y = -(int)offset.y; y < (int)offset.y; y++)
            {
                // Cells are built without details. Add throws if a centre is already a key in
                // BiomeCache.
                var n = GetBiomeCellByGridPos(new Vector2i(x, y), false);
                BiomeCache.Add(n.Center, n);
            }
    }

    public void ClearCache()
    {
        BiomeCache.Clear();
    }

    public HubCell GetBiomeCellByWorldPos(float x, float y, bool _generateDetails = true)
    {
        return GetBiomeCellByWorldPos(Seed, x, y, _generateDetails);
    }

    public HubCell GetDistBiomeCellByWorldPos(float x, float y, bool _generateDetails = true)
    {
        return GetBiomeCellByWorldPos(Seed, x, y, _generateDetails);
    }

    /// <summary>
    /// Keeps only cached cells that some player is currently standing in, judged by the player's x
    /// and z. The loop walks a snapshot list, so removing entries from BiomeCache during the loop
    /// is allowed. The lookup for each player may itself add cells to the cache or clear it.
    /// </summary>
    public void ResetBiomeCellCache(WorldBase _world)
    {
        var players = _world.GetPlayers();
        var biomes = BiomeCache.Values.ToList<HubCell>();
        for(var i = 0; i < biomes.Count; i++)
        {
            var active = false;
            for (var j = 0; j < players.Count; j++)
            {
                if (biomes[i].Equals(GetBiomeCellByWorldPos(players[j].position.x, players[j].position.z)))
                {
                    active = true;
                }
            }
            if (!active)
                BiomeCache.Remove(biomes[i].Center);
        }
    }

    /// <summary>
    /// Finds the grid cell whose shifted centre is nearest to pos, using the same 3×3 search as the
    /// cell lookups. Only centres closer than 1 grid unit qualify; if none does, (0,0) is returned.
    /// </summary>
    public Vector2i GetGridPosFromWorldPos(UnityEngine.Vector2 pos)
    {
        pos.x = pos.x / RWG.RWGRules.Instance.CurrentRuleset.CellSize;
        pos.y = pos.y / RWG.RWGRules.Instance.CurrentRuleset.CellSize;
        // Floors positive values by truncation and subtracts one otherwise: 2.7 gives 2 and -0.5
        // gives -1. Exactly 0 also gives -1.
        int x = pos.x > 0 ? (int)pos.x : (int)pos.x - 1;
        int y = pos.y > 0 ? (int)pos.y : (int)pos.y - 1;

        float nearestDistSq = 1;
        int _nearestX = 0;
        int _nearestY = 0;
        UnityEngine.Vector2 nearestOffset = UnityEngine.Vector2.zero;
        for (var _Y = y - 1; _Y <= y + 1; _Y++)
        {
            for (var _X = x - 1; _X <= x + 1; _X++)
            {
                float _offsetX, _offsetY;
                var ofs = GetBiomeOffset(new UnityEngine.Vector2(_X, _Y));

                _offsetX = ofs.x;
                _offsetY = ofs.y;

                float dX, dY;
                dX = _offsetX - pos.x;
                dY = _offsetY - pos.y;
                float sum = (dX * dX) + (dY * dY);
                if (sum < nearestDistSq)
                {
                    nearestDistSq = sum;
                    _nearestX = _X;
                    _nearestY = _Y;
                    nearestOffset = new UnityEngine.Vector2(_offsetX, _offsetY);
                }
            }
        }
        return new Vector2i(_nearestX, _nearestY);
    }

    /// <summary>
    /// Builds "&lt;RWG dir&gt;/&lt;game name&gt;/&lt;seed&gt;-&lt;gx&gt;-&lt;gy&gt;.cell", creating
    /// the folder if it is missing. Seed 42 and cell (-1,3) give "42--1-3.cell".
    /// </summary>
    string GetBiomeCellFile(int gridX, int gridY)
    {
        if (!Directory.Exists(string.Format("{0}/{1}", Utils.GetGameDir("RWG"), GamePrefs.GetString(EnumGamePrefs.GameName))))
        {
            DirectoryInfo dir = Directory.CreateDirectory(string.Format("{0}/{1}", Utils.GetGameDir("RWG"), GamePrefs.GetString(EnumGamePrefs.GameName)));
        }
        return string.Format("{0}/{1}/{2}-{3}-{4}.cell", Utils.GetGameDir("RWG"), GamePrefs.GetString(EnumGamePrefs.GameName), currentSeed, gridX, gridY);
    }

    /// <summary>
    /// Same lookup as GetBiomeCellByWorldPos, except that it never clears the caches when they grow
    /// past CellCacheSize.
    /// </summary>
    public HubCell GetDistBiomeCellByWorldPos(int _seed, float x, float y, bool _generateDetails = true)
    {
        if (_seed != 0 && currentSeed != _seed)
        {
            currentSeed = _seed;
        }

        x = x / RWG.RWGRules.Instance.CurrentRuleset.CellSize;
        y = y / RWG.RWGRules.Instance.CurrentRuleset.CellSize;
        int _x = x > 0 ? (int)x : (int)x - 1;
        int _y = y > 0 ? (int)y : (int)y - 1;

        float nearestDistSq = 1;
        int _nearestX = 0;
        int _nearestY = 0;
        UnityEngine.Vector2 nearestOffset = UnityEngine.Vector2.zero;

        for (var _Y = _y - 1; _Y <= _y + 1; _Y++)
        {
            for (var _X = _x - 1; _X <= _x + 1; _X++)
            {
                float _offsetX, _offsetY;
                UnityEngine.Vector2 ofs = GetBiomeOffset(new UnityEngine.Vector2(_X, _Y));

                _offsetX = ofs.x;
                _offsetY = ofs.y;

                float dX, dY;
                dX = _offsetX - x;
                dY = _offsetY - y;
                float sum = (dX * dX) + (dY * dY);
                if (sum < nearestDistSq)
                {
                    nearestDistSq = sum;
                    _nearestX = _X;
                    _nearestY = _Y;
                    nearestOffset = new UnityEngine.Vector2(_offsetX, _offsetY);
                }
            }
        }

        if (BiomeCache.ContainsKey(nearestOffset))
        {
            return BiomeCache[nearestOffset];
        }

        if (File.Exists(GetBiomeCellFile(_nearestX, _nearestY)))
        {
            BinaryReader _br = new BinaryReader(File.OpenRead(GetBiomeCellFile(_nearestX, _nearestY)));
            HubCell _c = new HubCell(new Vector2i(_nearestX, _nearestY));
            _c.Read(_br);
            _br.Close();
            BiomeCache[nearestOffset] = _c;
            return _c;
        }

        HubCell movedStart = new HubCell(new Vector2i(_nearestX, _nearestY));
        movedStart.GenerateVoronoiGraph(this.currentSeed);
        if (_generateDetails)
        {
            movedStart.GenerateDetails();
            BinaryWriter _bw = new BinaryWriter(File.Create(GetBiomeCellFile(_nearestX, _nearestY)));
            movedStart.Write(_bw);
            _bw.Flush();
            _bw.Close();
        }
        BiomeCache[nearestOffset] = movedStart;
        return movedStart;
    }

    /// <summary>
    /// Resolves a world position to its cell in this order: memory cache, then cell file, then
    /// fresh generation. A seed of 0 keeps the current seed.
    /// </summary>
    public HubCell GetBiomeCellByWorldPos(int _seed, float x, float y, bool _generateDetails = true)
    {
        if (_seed != 0)
        {
            if (currentSeed != _seed)
            {
                currentSeed = _seed;
            }
        }

        // Exceeding CellCacheSize empties both caches at once rather than evicting single entries,
        // so every offset is recomputed afterwards.
        if (BiomeCache.Count > RWG.RWGRules.Instance.CurrentRuleset.CellCacheSize)
        {
            BiomeCache.Clear();
            BiomeOffsetCache.Clear();
        }

        // Converts to grid units. With CellSize 1000, world x = 2500 becomes 2.5, which lies in
        // grid column 2.
        x = x / RWG.RWGRules.Instance.CurrentRuleset.CellSize;
        y = y / RWG.RWGRules.Instance.CurrentRuleset.CellSize;
        int _x = x > 0 ? (int)x : (int)x - 1;
        int _y = y > 0 ? (int)y : (int)y - 1;
        
        // The starting bound of 1 limits matches to centres closer than one grid unit. If nothing
        // is that close, the key stays Vector2.zero and the grid position stays (0,0).
        float nearestDistSq = 1;
        int _nearestX = 0;
        int _nearestY = 0;
        UnityEngine.Vector2 nearestOffset = UnityEngine.Vector2.zero;
        for (var _Y = _y - 1; _Y <= _y + 1; _Y++)
        {
            for (var _X = _x - 1; _X <= _x + 1; _X++)
            {
                float _offsetX, _offsetY;
                UnityEngine.Vector2 ofs = GetBiomeOffset(new UnityEngine.Vector2(_X, _Y));
                
                _offsetX = ofs.x;
                _offsetY = ofs.y; 

                float dX, dY;
                dX = _offsetX - x;
                dY = _offsetY - y;
                float sum = (dX * dX) + (dY * dY);
                if (sum < nearestDistSq)
                {
                    nearestDistSq = sum;
                    _nearestX = _X;
                    _nearestY = _Y;
                    nearestOffset = new UnityEngine.Vector2(_offsetX, _offsetY);
                }
            }
        }

        if (BiomeCache.ContainsKey(nearestOffset))
        {
            return BiomeCache[nearestOffset];
        }
        // A cell read from disk is cached under the shifted centre just computed, not under
        // anything stored in the file.
        if (File.Exists(GetBiomeCellFile(_nearestX, _nearestY)))
        {
            BinaryReader _br = new BinaryReader(File.OpenRead(GetBiomeCellFile(_nearestX, _nearestY)));
            HubCell _c = new HubCell(new Vector2i(_nearestX, _nearestY));
            _c.Read(_br);
            _br.Close();
            BiomeCache[nearestOffset] = _c;
            return _c;
        }

        HubCell movedStart = new HubCell(new Vector2i(_nearestX, _nearestY));
        movedStart.GenerateVoronoiGraph(this.currentSeed);
        // Only cells with details are saved to disk. A cell built without details is cached in
        // memory but will be generated again once the cache is cleared.
        if (_generateDetails)
        {
            movedStart.GenerateDetails();
            BinaryWriter _bw = new BinaryWriter(File.Create(GetBiomeCellFile(_nearestX, _nearestY)));
            movedStart.Write(_bw);
            _bw.Flush();
            _bw.Close();
        }
        BiomeCache[nearestOffset] = movedStart;
        return movedStart;
    }

    public UnityEngine.Vector2 GetBiomeOffset(Vector2i currentPosition)
    {
        return GetBiomeOffset(new UnityEngine.Vector2(currentPosition.x, currentPosition.y));
    }

    /// <summary>
    /// Truncates currentPosition toward zero to make the cache key, so it is meant for whole-number
    /// grid positions. Grid (0,0) is pinned at offset (0,0). Every other cell gets x + U·CellOffset
    /// and y + V·CellOffset, where U and V in [0,1) come from two generators seeded with seed+h and
    /// seed+h+1. The addition wraps on int overflow.
    /// </summary>
    public UnityEngine.Vector2 GetBiomeOffset(UnityEngine.Vector2 currentPosition)
    {
        var d = new Vector2i((int)currentPosition.x, (int)currentPosition.y);
        UnityEngine.Vector2 _lastOffsets;

        if (BiomeOffsetCache.ContainsKey(d))
            _lastOffsets = BiomeOffsetCache[d];
        else
        {
            // The hash is taken from the Vector2's text form, so the offset depends on how
            // ToString formats the coordinates as well as on the seed.
            var h = currentPosition.ToString().GetStableHashCode();
            var _X = d.x == 0 && d.y == 0 ? 0 : d.x + (float)(new System.Random(currentSeed + h).NextDouble() * RWG.RWGRules.Instance.CurrentRuleset.CellOffset);
            var _Y = d.x == 0 && d.y == 0 ? 0 : d.y + (float)(new System.Random(currentSeed + h + 1).NextDouble() * RWG.RWGRules.Instance.CurrentRuleset.CellOffset);

            _lastOffsets = new UnityEngine.Vector2(_X, _Y);
            BiomeOffsetCache[d] = _lastOffsets;
        }
        return _lastOffsets;
    }

    public bool BiomeCellExists(UnityEngine.Vector2 offset)
    {
        return BiomeCache.ContainsKey(offset);
    }

    /// <summary>
    /// Squared distance from pointA's shifted centre to pointB. Unlike GetBiomeOffset, it does not
    /// pin the origin, does not truncate pointA and does not use BiomeOffsetCache.
    /// </summary>
    private float DistSqr(UnityEngine.Vector2 pointA, UnityEngine.Vector2 pointB)
    {
        var h = pointA.ToString().GetStableHashCode();
        var _X = pointA.x + (float)(new System.Random(Seed + h).NextDouble() * RWG.RWGRules.Instance.CurrentRuleset.CellOffset);
        var _Y = pointA.y + (float)(new System.Random(Seed + h + 1).NextDouble() * RWG.RWGRules.Instance.CurrentRuleset.CellOffset);

        float dX, dY;
        dX = _X - pointB.x;
        dY = _Y - pointB.y;
        float sum = (dX * dX) + (dY * dY);
        return sum;
    }

    /// <summary>
    /// On a cache miss, the offset is scaled back to world units and resolved through the full
    /// lookup. A centre sits at distance 0 from itself, so the search returns the cell owning that
    /// centre, provided no neighbouring centre coincides with it.
    /// </summary>
    public HubCell GetBiomeCellByCenterOffset(UnityEngine.Vector2 offset, bool _generateDetails = true)
    {
        if (BiomeCache.ContainsKey(offset))
        {
            return BiomeCache[offset];
        }
        return GetBiomeCellByWorldPos(Seed, offset.x * RWG.RWGRules.Instance.CurrentRuleset.CellSize, offset.y * RWG.RWGRules.Instance.CurrentRuleset.CellSize, _generateDetails);
    }

    /// <summary>
    /// A cell file for gridPos is returned directly and is not added to BiomeCache. Otherwise the
    /// shifted centre is recomputed exactly as GetBiomeOffset would, without using its cache, and
    /// resolved through GetBiomeCellByCenterOffset.
    /// </summary>
    public HubCell GetBiomeCellByGridPos(Vector2i gridPos, bool _generateDetails = true)
    {
        if (File.Exists(GetBiomeCellFile(gridPos.x, gridPos.y)))
        { 
            BinaryReader _br = new BinaryReader(File.OpenRead(GetBiomeCellFile(gridPos.x, gridPos.y)));
            HubCell _c = new HubCell(gridPos);
            _c.Read(_br);
            _br.Close();
            return _c;
        }
        
        var h = new UnityEngine.Vector2(gridPos.x, gridPos.y).ToString().GetStableHashCode();
        float _X = 0, _Y = 0;
        // The origin cell keeps centre (0,0), matching the pinned origin in GetBiomeOffset.
        if (!gridPos.Equals(Vector2i.zero))
        {
            _X = gridPos.x + (float)(new System.Random(Seed + h).NextDouble() * RWG.RWGRules.Instance.CurrentRuleset.CellOffset);
            _Y = gridPos.y + (float)(new System.Random(Seed + h + 1).NextDouble() * RWG.RWGRules.Instance.CurrentRuleset.CellOffset);
        }
        var c = GetBiomeCellByCenterOffset(new UnityEngine.Vector2(_X, _Y), _generateDetails);
        // Writes the cell under gridPos. The lookup above may already have written the same file
        // when it generated the cell, in which case File.Create overwrites it with the same
        // contents.
        if (_generateDetails)
        {
            BinaryWriter _bw = new BinaryWriter(File.Create(GetBiomeCellFile(gridPos.x, gridPos.y)));
            c.Write(_bw);
            _bw.Flush();
            _bw.Close();
        }
        return c;
    }
}
