/*
 * Plans and carries out one supply air drop for a set of players. The constructor groups players
 * by position. The first Tick builds flight plans and keeps a chunk observer at every crate
 * landing spot. Later Ticks wait until all those chunks exist, then count down each plan's start
 * time. When a plan starts, the plane spawns and each crate spawns once its own countdown ends.
 * Tick returns true once every plan has been carried out.
 */
using A;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIAirDrop
{
    /// <summary>
    /// Plane speed in metres per second; landing times and flight duration both divide distances by
    /// 120.
    /// </summary>
    public const float kPlaneMetersPerSecond = 120f;

    private const float kMaxClusterDistanceSq = 70f;

    private const float kMinTargetDistance = 30f;

    private const float kMaxDropOffset = 750f;

    private const float kMinDropOffset = 30f;

    private const float kMinFlightLength = 1500f;

    private const float kMaxFlightLength = 2000f;

    private const float kMinDropSpread = 150f;

    private const float kMaxDropSpread = 700f;

    private const int kMaxCratesPerPlane = 3;

    private const int kFlightAltitude = 180;

    /// <summary>
    /// Static and shared by all instances, so the most recently constructed drop sets the
    /// controller used by RemoveSupplyCrate.
    /// </summary>
    public static AIDirectorAirDropComponent controller;

    private World m_world;

    /// <summary>
    /// Built in the constructor, so it is ready before setupAirDrops chooses clusters in the first
    /// Tick.
    /// </summary>
    private List<AIAirDrop.PlayerCluster> m_clusters;

    /// <summary>
    /// Null means the plans have not been built yet, or that every plan has been carried out.
    /// </summary>
    private List<AIAirDrop.AirDropPlan> m_plans;

    /// <summary>
    /// Once set to true this flag is never checked again, so a chunk that unloads later does not
    /// pause the drop.
    /// </summary>
    private bool m_allChunksLoaded;

    private int m_playerCount;

    public AIAirDrop(AIDirectorAirDropComponent _airDropController, World _world, EntityPlayer[] _players)
    {
        AIAirDrop.controller = _airDropController;
        this.m_world = _world;
        this.m_playerCount = _players.Length;
        this.gatherPlayerClusters(_players);
    }

    /// <summary>
    /// dt is in seconds. The start and landing countdowns run only after every landing chunk is
    /// present, so none of them advance while chunks are loading.
    /// </summary>
    public bool Tick(float dt)
    {
        if (this.m_plans == null)
        {
            this.setupAirDrops();
            Log.Out(A.IT.CC(160982) + this.m_plans.Count + A.IT.CC(161057));
            Log.Out(A.IT.CC(161078));
        }
        // The scan stops at the first missing chunk. The whole check then runs again on the next
        // Tick.
        if (!this.m_allChunksLoaded)
        {
            bool allChunksPresent = true;
            foreach (AIAirDrop.AirDropPlan airDropPlan in this.m_plans)
            {
                foreach (AIAirDrop.CrateLanding crateLanding in airDropPlan.landings)
                {
                    Chunk chunk = (Chunk)this.m_world.GetChunkFromWorldPos(World.worldToBlockPos(crateLanding.Position));
                    if (chunk == null)
                    {
                        allChunksPresent = false;
                        break;
                    }
                }
                if (!allChunksPresent)
                {
                    break;
                }
            }
            this.m_allChunksLoaded = allChunksPresent;
        }
        if (this.m_allChunksLoaded)
        {
            int planIndex = 0;
            // RemoveAt leaves planIndex unchanged, so the plan that moves into this index is handled in
            // the same pass.
            while (planIndex < this.m_plans.Count)
            {
                AIAirDrop.AirDropPlan airDropPlan = this.m_plans[planIndex];
                airDropPlan.scheduledStart -= dt;
                if (airDropPlan.scheduledStart <= 0f)
                {
                    // A plan's scheduledStart keeps falling below zero on later Ticks, so this
                    // flag makes sure the plane spawns only once.
                    if (!airDropPlan.isFlightScheduled)
                    {
                        this.spawnSupplyPlane(airDropPlan);
                        airDropPlan.isFlightScheduled = true;
                    }
                    int landingIndex = 0;
                    while (landingIndex < airDropPlan.landings.Count)
                    {
                        AIAirDrop.CrateLanding crateLanding = airDropPlan.landings[landingIndex];
                        // Landing countdowns begin only after the plan has started, so they count
                        // from the moment the plane is launched.
                        crateLanding.scheduledLanding -= dt;
                        if (crateLanding.scheduledLanding <= 0f)
                        {
                            EntitySupplyCrate crate = AIAirDrop.controller.SpawnSupplyCrate(crateLanding.Position);
                            // The observer passes to the crate so its area stays loaded. If the
                            // spawn fails, the observer is removed so it is not kept forever.
                            if (crate != null)
                            {
                                crate.ChunkObserver = crateLanding.Observer;
                            }
                            else if (crateLanding.Observer != null)
                            {
                                this.m_world.GetGameManager().RemoveChunkObserver(crateLanding.Observer);
                                crateLanding.Observer = null;
                            }
                            Log.Out(A.IT.CC(161203) + crateLanding.Position + A.IT.CC(2845));
                            airDropPlan.landings.RemoveAt(landingIndex);
                        }
                        else
                        {
                            landingIndex++;
                        }
                    }
                }
                if (A.CollectionUtils.IsNullOrEmpty<AIAirDrop.CrateLanding>(airDropPlan.landings))
                {
                    this.m_plans.RemoveAt(planIndex);
                }
                else
                {
                    planIndex++;
                }
            }
            if (A.CollectionUtils.IsNullOrEmpty<AIAirDrop.AirDropPlan>(this.m_plans))
            {
                this.m_plans = null;
            }
        }
        // True tells the caller that the drop is finished.
        return this.m_plans == null;
    }

    /// <summary>
    /// Returns the compass heading in degrees, measured clockwise from +y, in the range 0 to 360.
    /// For example, (-1,0) gives atan2 = -90, which becomes 360 - 90 = 270.
    /// </summary>
    public static float Angle(Vector2 _direction)
    {
        if (_direction.x < 0f)
        {
            return 360f - Mathf.Atan2(_direction.x, _direction.y) * 57.29578f * -1f;
        }
        return Mathf.Atan2(_direction.x, _direction.y) * 57.29578f;
    }

    /// <summary>
    /// The plane starts at flightStart and turns to face the x/z heading. It is given 20 times the
    /// flight duration in seconds: a 2000 m path gives (int)(20 × 16.67) = 333.
    /// </summary>
    private void spawnSupplyPlane(AIAirDrop.AirDropPlan _plan)
    {
        Vector3 flightPath = _plan.flightEnd - _plan.flightStart;
        Vector3 direction = flightPath.normalized;
        Vector2 heading2D = new Vector2(direction.x, direction.z);
        EntitySupplyPlane entitySupplyPlane = (EntitySupplyPlane)EntityFactory.CreateEntity(EntityClass.FromString(A.IT.CC(161274)), _plan.flightStart, new Vector3(0f, AIAirDrop.Angle(heading2D), 0f));
        entitySupplyPlane.SetDirectionToFly(direction, (int)(20f * (flightPath.magnitude / kPlaneMetersPerSecond)));
        this.m_world.SpawnEntityInWorld(entitySupplyPlane);
        Log.Out(string.Concat(new object[]
        {
            A.IT.CC(161297),
            _plan.flightStart,
            A.IT.CC(161360),
            heading2D,
            A.IT.CC(2845)
        }));
    }

    private void setupAirDrops()
    {
        // Trace for 3 landings over 2 planes: per plane = max(1, 3/2) = 1, and the remainder 3 - 2
        // = 1 goes to the first plane only. The planes therefore carry 2 crates and then 1.
        this.m_plans = new List<AIAirDrop.AirDropPlan>();
        int totalLandings;
        int numPlanes;
        AIAirDrop.getLandingCountRange(this.m_playerCount, this.m_clusters.Count, out totalLandings, out numPlanes);
        int cratesPerPlane = Math.Max(1, totalLandings / numPlanes);
        int extraCrates = totalLandings - numPlanes * cratesPerPlane;
        HashSet<int> usedClusters = new HashSet<int>();
        while (totalLandings > 0)
        {
            int planeCrates = Mathf.Min(totalLandings, cratesPerPlane + extraCrates);
            totalLandings -= planeCrates;
            extraCrates = 0;
            int clusterIndex;
            // Picks clusters at random without repeating. The used set is cleared once every
            // cluster has been picked, so with more planes than clusters some clusters get a
            // second plane.
            do
            {
                clusterIndex = UnityEngine.Random.Range(0, this.m_clusters.Count);
            }
            while (usedClusters.Contains(clusterIndex));
            AIAirDrop.PlayerCluster cluster = this.m_clusters[clusterIndex];
            usedClusters.Add(clusterIndex);
            if (usedClusters.Count == this.m_clusters.Count)
            {
                usedClusters.Clear();
            }
            float flightAltitude = cluster.players[UnityEngine.Random.Range(0, cluster.players.Count)].position.y + 180f;
            Vector2 direction = UnityEngine.Random.insideUnitCircle.normalized;
            // The drop centre is 30 to 750 m from the cluster in a random direction. After the 90°
            // turn, the flight runs crosswise to that direction.
            Vector2 dropCenter = cluster.position + direction * UnityEngine.Random.Range(kMinDropOffset, kMaxDropOffset);
            float dropSpread = UnityEngine.Random.Range(kMinDropSpread, kMaxDropSpread);
            float halfSpread = dropSpread / 2f;
            // rotate by 90 degrees
            float x = direction.x;
            direction.x = -direction.y;
            direction.y = x;
            float halfFlightLength = UnityEngine.Random.Range(kMinFlightLength, kMaxFlightLength) / 2f;
            // The two ends sit half the crate spread plus half the flight length on either side of
            // the centre. Each end is then pushed outward in 25 m steps until it is at least 600 m
            // from every player.
            Vector2 flightStart2D = dropCenter + -direction * (halfSpread + halfFlightLength);
            Vector2 flightEnd2D = dropCenter + direction * (halfSpread + halfFlightLength);
            flightStart2D = this.adjustForSkippedCrateLocation(flightStart2D, -direction, 25f, 600f);
            flightEnd2D = this.adjustForSkippedCrateLocation(flightEnd2D, direction, 25f, 600f);
            // Crates are evenly spaced along the spread. For a spread of 300 and 3 crates, the
            // spacing is 100 and the offset is -100, giving -100, 0 and 100. For 2 crates, the
            // offset is -150 × max(1, 0.5), giving -150 and 0.
            float crateSpacing = dropSpread / planeCrates;
            float firstCrateOffset = -crateSpacing * Math.Max(1f, (planeCrates - 1f) / 2f);
            AIAirDrop.AirDropPlan airDropPlan = new AIAirDrop.AirDropPlan();
            airDropPlan.flightStart = new Vector3(flightStart2D.x, flightAltitude, flightStart2D.y);
            airDropPlan.flightEnd = new Vector3(flightEnd2D.x, flightAltitude, flightEnd2D.y);
            float flightLength = (airDropPlan.flightEnd - airDropPlan.flightStart).magnitude;
            for (int i = 0; i < planeCrates; i++)
            {
                Vector2 cratePos2D = dropCenter + (firstCrateOffset + i * crateSpacing) * direction;
                AIAirDrop.CrateLanding crateLanding = new AIAirDrop.CrateLanding();
                // Crates appear 50 m below flight altitude, but never lower than 15 m above the
                // terrain at that spot.
                float crateHeight = flightAltitude - 50f;
                if (GameManager.Instance != null && GameManager.Instance.World != null)
                {
                    float height = GameManager.Instance.World.GetHeight((int)cratePos2D.x, (int)cratePos2D.y);
                    if (crateHeight <= height + 15f)
                    {
                        crateHeight = height + 15f;
                    }
                }
                crateLanding.Position = this.adjustForWorldSize(new Vector3(cratePos2D.x, crateHeight, cratePos2D.y), direction, 25f);
                // Clamping may move the first crate, so the flight is turned to pass over it while
                // keeping the original length. Later crates are placed along this new direction.
                if (i == 0)
                {
                    direction = new Vector2(crateLanding.Position.x, crateLanding.Position.z) - new Vector2(airDropPlan.flightStart.x, airDropPlan.flightStart.z);
                    direction.Normalize();
                    airDropPlan.flightEnd = airDropPlan.flightStart + new Vector3(direction.x, 0f, direction.y) * flightLength;
                }
                // The landing delay is the distance from flight start to the crate's unclamped
                // spot, divided by plane speed.
                crateLanding.scheduledLanding = (flightStart2D - cratePos2D).magnitude / kPlaneMetersPerSecond;
                crateLanding.Observer = this.m_world.GetGameManager().AddChunkObserver(crateLanding.Position, false, 3, -1);
                airDropPlan.landings.Add(crateLanding);
            }
            // Each cluster's next plane starts 25 to 120 s after its previous one, with up to 15 s
            // of jitter added.
            airDropPlan.scheduledStart = cluster.firstAirDropStart + UnityEngine.Random.Range(0f, 15f);
            cluster.firstAirDropStart += UnityEngine.Random.Range(25f, 120f);
            this.m_plans.Add(airDropPlan);
        }
    }

    private Vector2 adjustForSkippedCrateLocation(Vector2 _point, Vector2 _increment, float _incrementStep, float _skipRadius)
    {
        // The radius is squared once, so each check compares squared distances without a square
        // root.
        _skipRadius *= _skipRadius;
        for (; ; )
        {
            bool farFromPlayers = true;
            foreach (AIAirDrop.PlayerCluster cluster in this.m_clusters)
            {
                foreach (EntityPlayer entityPlayer in cluster.players)
                {
                    if ((_point - new Vector2(entityPlayer.position.x, entityPlayer.position.z)).sqrMagnitude < _skipRadius)
                    {
                        farFromPlayers = false;
                        break;
                    }
                }
                if (!farFromPlayers)
                {
                    break;
                }
            }
            if (farFromPlayers)
            {
                break;
            }
            _point += _increment * _incrementStep;
        }
        return _point;
    }

    /// <summary>
    /// Each player joins the first cluster that accepts them, so the grouping depends on the order
    /// of players. A player no cluster accepts starts a new cluster at their own x/z position.
    /// </summary>
    private void gatherPlayerClusters(EntityPlayer[] _players)
    {
        this.m_clusters = new List<AIAirDrop.PlayerCluster>();
        foreach (EntityPlayer entityPlayer in _players)
        {
            bool needsNewCluster = true;
            foreach (AIAirDrop.PlayerCluster cluster in this.m_clusters)
            {
                if (this.tryAddPlayerToCluster(entityPlayer, cluster))
                {
                    needsNewCluster = false;
                    break;
                }
            }
            if (needsNewCluster)
            {
                AIAirDrop.PlayerCluster newCluster = new AIAirDrop.PlayerCluster();
                newCluster.targetDistance = kMinTargetDistance;
                newCluster.position = new Vector2(entityPlayer.position.x, entityPlayer.position.z);
                newCluster.players.Add(entityPlayer);
                this.m_clusters.Add(newCluster);
            }
        }
    }

    /// <summary>
    /// The candidate centre is the midpoint of the current centre and the newcomer. Everyone must
    /// be within squared distance 70 of it. For example, with a centre at (0,0) and a newcomer at
    /// (10,0), the midpoint is (5,0) and both are at 25, so the newcomer joins. A newcomer at
    /// (20,0) gives 100 and is rejected.
    /// </summary>
    private bool tryAddPlayerToCluster(EntityPlayer _p, AIAirDrop.PlayerCluster _cluster)
    {
        Vector2 midpoint = _cluster.position + new Vector2(_p.position.x, _p.position.z);
        midpoint.Scale(new Vector2(0.5f, 0.5f));
        float maxDistanceSq = this.distanceFromPointSq(_p, midpoint);
        if (maxDistanceSq > kMaxClusterDistanceSq)
        {
            return false;
        }
        foreach (EntityPlayer p in _cluster.players)
        {
            maxDistanceSq = Mathf.Max(maxDistanceSq, this.distanceFromPointSq(p, midpoint));
            if (maxDistanceSq > kMaxClusterDistanceSq)
            {
                return false;
            }
        }
        // Cluster state changes only after every member has passed, so a rejected player leaves
        // the cluster as it was.
        _cluster.position = midpoint;
        _cluster.targetDistance = Mathf.Max(maxDistanceSq, kMinTargetDistance);
        _cluster.players.Add(_p);
        return true;
    }

    private float distanceFromPointSq(EntityPlayer _p, Vector2 _pos)
    {
        return (_pos - new Vector2(_p.position.x, _p.position.z)).sqrMagnitude;
    }

    /// <summary>
    /// Gives the minimum and maximum landing counts: 1 for under 6 players, 2 for 6 to 10 players,
    /// and 2 to 3 for 11 or more.
    /// </summary>
    private static void getSingleLandingCountRange(int _playerCount, out int minLandings, out int maxLandings)
    {
        if (_playerCount < 6)
        {
            minLandings = 1;
            maxLandings = 1;
        }
        else if (_playerCount < 11)
        {
            minLandings = 2;
            maxLandings = 2;
        }
        else
        {
            minLandings = 2;
            maxLandings = 3;
        }
    }

    private static void getLandingCountRange(int _playerCount, int _clusterCount, out int totalLandings, out int numPlanes)
    {
        int minLandings;
        int maxLandings;
        AIAirDrop.getSingleLandingCountRange(_playerCount, out minLandings, out maxLandings);
        // Integer Random.Range excludes its maximum, hence the +1.
        totalLandings = UnityEngine.Random.Range(minLandings, maxLandings + 1);
        // One plane per cluster, sometimes one extra, limited to 1 to 4 planes.
        numPlanes = Math.Max(1, Math.Min(_clusterCount + UnityEngine.Random.Range(0, 2), 4));
        // If the division gives under 1 or over 3 crates per plane, the count is recomputed. For
        // example, 2 landings over 3 planes gives 0 per plane, so a single plane carries both.
        if (totalLandings / numPlanes < 1 || totalLandings / numPlanes > kMaxCratesPerPlane)
        {
            numPlanes = Math.Min(1, Mathf.CeilToInt(totalLandings / 3f));
        }
    }

    private Vector3 adjustForWorldSize(Vector3 _targetPos, Vector2 _dirAdj, float _dirStep)
    {
        return this.m_world.ClampToValidWorldPos(_targetPos);
    }

    /// <summary>
    /// Does nothing until some AIAirDrop has set the controller.
    /// </summary>
    public static void RemoveSupplyCrate(int id)
    {
        if (AIAirDrop.controller == null)
        {
            return;
        }
        AIAirDrop.controller.RemoveSupplyCrate(id);
    }

    private class CrateLanding
    {
        /// <summary>
        /// Seconds left after plane launch until this crate spawns.
        /// </summary>
        public float scheduledLanding;

        public Vector3 Position;

        /// <summary>
        /// Owned by the landing until the crate spawns. It then passes to the crate, or is removed
        /// if the spawn fails.
        /// </summary>
        public ChunkManager.ChunkObserver Observer;
    }

    private class PlayerCluster
    {
        /// <summary>
        /// The centre is updated by repeated midpoints, not averaged over all members.
        /// </summary>
        public Vector2 position;

        public float targetDistance;

        /// <summary>
        /// Starts at zero and grows with each plane assigned to this cluster, spacing out its
        /// flights.
        /// </summary>
        public float firstAirDropStart;

        public List<EntityPlayer> players = new List<EntityPlayer>();
    }

    private class AirDropPlan
    {
        public List<AIAirDrop.CrateLanding> landings = new List<AIAirDrop.CrateLanding>();

        public Vector3 flightStart;

        public Vector3 flightEnd;

        public float scheduledStart;

        public bool isFlightScheduled;
    }
}
