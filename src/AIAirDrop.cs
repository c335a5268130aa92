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
    private List<AIAirDrop.HordeCluster> m_clusters;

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
        this.gatherHordes(_players);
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
            bool flag = true;
            foreach (AIAirDrop.AirDropPlan airDropPlan in this.m_plans)
            {
                List<AIAirDrop.CrateLanding> landings = airDropPlan.landings;
                foreach (AIAirDrop.CrateLanding crateLanding in landings)
                {
                    Chunk chunk = (Chunk)this.m_world.GetChunkFromWorldPos(World.worldToBlockPos(crateLanding.Position));
                    if (chunk == null)
                    {
                        flag = false;
                        break;
                    }
                }
                if (!flag)
                {
                    break;
                }
            }
            this.m_allChunksLoaded = flag;
        }
        if (this.m_allChunksLoaded)
        {
            int num = 0;
            // RemoveAt leaves num unchanged, so the plan that moves into this index is handled in
            // the same pass.
            while (num < this.m_plans.Count)
            {
                AIAirDrop.AirDropPlan airDropPlan2 = this.m_plans[num];
                airDropPlan2.scheduledStart -= dt;
                if (airDropPlan2.scheduledStart <= 0f)
                {
                    // A plan's scheduledStart keeps falling below zero on later Ticks, so this
                    // flag makes sure the plane spawns only once.
                    if (!airDropPlan2.isFlightScheduled)
                    {
                        this.scheduleHelicopterFlight(airDropPlan2);
                        airDropPlan2.isFlightScheduled = true;
                    }
                    int num2 = 0;
                    while (num2 < airDropPlan2.landings.Count)
                    {
                        AIAirDrop.CrateLanding crateLanding2 = airDropPlan2.landings[num2];
                        // Landing countdowns begin only after the plan has started, so they count
                        // from the moment the plane is launched.
                        crateLanding2.scheduledLanding -= dt;
                        if (crateLanding2.scheduledLanding <= 0f)
                        {
                            EntitySupplyCrate entity = AIAirDrop.controller.SpawnSupplyCrate(crateLanding2.Position);
                            // The observer passes to the crate so its area stays loaded. If the
                            // spawn fails, the observer is removed so it is not kept forever.
                            if (entity != null)
                            {
                                entity.ChunkObserver = crateLanding2.Observer;
                            }
                            else if (crateLanding2.Observer != null)
                            {
                                this.m_world.GetGameManager().RemoveChunkObserver(crateLanding2.Observer);
                                crateLanding2.Observer = null;
                            }
                            Log.Out(A.IT.CC(161203) + crateLanding2.Position + A.IT.CC(2845));
                            airDropPlan2.landings.RemoveAt(num2);
                        }
                        else
                        {
                            num2++;
                        }
                    }
                }
                if (A.CollectionUtils.IsNullOrEmpty<AIAirDrop.CrateLanding>(airDropPlan2.landings))
                {
                    this.m_plans.RemoveAt(num);
                }
                else
                {
                    num++;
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
    public static float Angle(Vector2 p_vector2)
    {
        if (p_vector2.x < 0f)
        {
            return 360f - Mathf.Atan2(p_vector2.x, p_vector2.y) * 57.29578f * -1f;
        }
        return Mathf.Atan2(p_vector2.x, p_vector2.y) * 57.29578f;
    }

    /// <summary>
    /// The plane starts at flightStart and turns to face the x/z heading. It is given 20 times the
    /// flight duration in seconds: a 2000 m path gives (int)(20 × 16.67) = 333.
    /// </summary>
    private void scheduleHelicopterFlight(AIAirDrop.AirDropPlan _plan)
    {
        Vector3 vector = _plan.flightEnd - _plan.flightStart;
        Vector3 normalized = vector.normalized;
        Vector2 p_vector = new Vector2(normalized.x, normalized.z);
        EntitySupplyPlane entitySupplyPlane = (EntitySupplyPlane)EntityFactory.CreateEntity(EntityClass.FromString(A.IT.CC(161274)), _plan.flightStart, new Vector3(0f, AIAirDrop.Angle(p_vector), 0f));
        entitySupplyPlane.SetDirectionToFly(normalized, (int)(20f * (vector.magnitude / 120f)));
        this.m_world.SpawnEntityInWorld(entitySupplyPlane);
        Log.Out(string.Concat(new object[]
        {
            A.IT.CC(161297),
            _plan.flightStart,
            A.IT.CC(161360),
            p_vector,
            A.IT.CC(2845)
        }));
    }

    private void setupAirDrops()
    {
        // Trace for 3 landings over 2 planes: per plane = max(1, 3/2) = 1, and the remainder 3 - 2
        // = 1 goes to the first plane only. The planes therefore carry 2 crates and then 1.
        this.m_plans = new List<AIAirDrop.AirDropPlan>();
        int num;
        int num2;
        AIAirDrop.getLandingCountRange(this.m_playerCount, this.m_clusters.Count, out num, out num2);
        int num3 = Math.Max(1, num / num2);
        int num4 = num - num2 * num3;
        HashSet<int> hashSet = new HashSet<int>();
        while (num > 0)
        {
            int num5 = Mathf.Min(num, num3 + num4);
            num -= num5;
            num4 = 0;
            int num6;
            // Picks clusters at random without repeating. The used set is cleared once every
            // cluster has been picked, so with more planes than clusters some clusters get a
            // second plane.
            do
            {
                num6 = UnityEngine.Random.Range(0, this.m_clusters.Count);
            }
            while (hashSet.Contains(num6));
            AIAirDrop.HordeCluster hordeCluster = this.m_clusters[num6];
            hashSet.Add(num6);
            if (hashSet.Count == this.m_clusters.Count)
            {
                hashSet.Clear();
            }
            float num7 = hordeCluster.players[UnityEngine.Random.Range(0, hordeCluster.players.Count)].position.y + 180f;
            Vector2 vector2 = UnityEngine.Random.insideUnitCircle;
            Vector2 vector = vector2.normalized;
            // The drop centre is 30 to 750 m from the cluster in a random direction. After the 90°
            // turn, the flight runs crosswise to that direction.
            Vector2 vector3 = hordeCluster.position + vector * UnityEngine.Random.Range(30f, 750f);
            float num8 = UnityEngine.Random.Range(150f, 700f);
            float num9 = num8 / 2f;
            // rotate by 90 degrees
            float x = vector.x;
            vector.x = -vector.y;
            vector.y = x;
            float num10 = UnityEngine.Random.Range(1500f, 2000f);
            float d = num10 / 2f;
            // The two ends sit half the crate spread plus half the flight length on either side of
            // the centre. Each end is then pushed outward in 25 m steps until it is at least 600 m
            // from every player.
            Vector2 vector4 = vector3 + -vector * (num9 + d);
            Vector2 vector5 = vector3 + vector * (num9 + d);
            vector4 = this.adjustForSkippedCrateLocation(vector4, -vector, 25f, 600f);
            vector5 = this.adjustForSkippedCrateLocation(vector5, vector, 25f, 600f);
            // Crates are evenly spaced along the spread. For a spread of 300 and 3 crates, the
            // spacing is 100 and the offset is -100, giving -100, 0 and 100. For 2 crates, the
            // offset is -150 × max(1, 0.5), giving -150 and 0.
            float num11 = num8 / (float)num5;
            float num12 = -num11 * Math.Max(1f, ((float)num5 - 1f) / 2f);
            AIAirDrop.AirDropPlan airDropPlan = new AIAirDrop.AirDropPlan();
            airDropPlan.flightStart = new Vector3(vector4.x, num7, vector4.y);
            airDropPlan.flightEnd = new Vector3(vector5.x, num7, vector5.y);
            float magnitude = (airDropPlan.flightEnd - airDropPlan.flightStart).magnitude;
            for (int i = 0; i < num5; i++)
            {
                Vector2 p2 = vector3 + (num12 + (float)i * num11) * vector;
                AIAirDrop.CrateLanding crateLanding = new AIAirDrop.CrateLanding();
                // Crates appear 50 m below flight altitude, but never lower than 15 m above the
                // terrain at that spot.
                float num13 = num7 - 50f;
                if (GameManager.Instance != null && GameManager.Instance.World != null)
                {
                    float height = GameManager.Instance.World.GetHeight((int)p2.x, (int)p2.y);
                    if (num13 <= height + 15f)
                    {
                        num13 = height + 15f;
                    }
                }
                crateLanding.Position = this.adjustForWorldSize(new Vector3(p2.x, num13, p2.y), vector, 25f);
                // Clamping may move the first crate, so the flight is turned to pass over it while
                // keeping the original length. Later crates are placed along this new direction.
                if (i == 0)
                {
                    vector = new Vector2(crateLanding.Position.x, crateLanding.Position.z) - new Vector2(airDropPlan.flightStart.x, airDropPlan.flightStart.z);
                    vector.Normalize();
                    airDropPlan.flightEnd = airDropPlan.flightStart + new Vector3(vector.x, 0f, vector.y) * magnitude;
                }
                // The landing delay is the distance from flight start to the crate's unclamped
                // spot, divided by plane speed.
                crateLanding.scheduledLanding = (vector4 - p2).magnitude / 120f;
                crateLanding.Observer = this.m_world.GetGameManager().AddChunkObserver(crateLanding.Position, false, 3, -1);
                airDropPlan.landings.Add(crateLanding);
            }
            // Each cluster's next plane starts 25 to 120 s after its previous one, with up to 15 s
            // of jitter added.
            airDropPlan.scheduledStart = hordeCluster.firstAirDropStart + UnityEngine.Random.Range(0f, 15f);
            hordeCluster.firstAirDropStart += UnityEngine.Random.Range(25f, 120f);
            this.m_plans.Add(airDropPlan);
        }
    }

    private Vector2 adjustForSkippedCrateLocation(Vector2 _crateToInspect, Vector2 _increment, float _incrementStep, float _skipRadius)
    {
        // The radius is squared once, so each check compares squared distances without a square
        // root.
        _skipRadius *= _skipRadius;
        for (; ; )
        {
            bool flag = true;
            foreach (AIAirDrop.HordeCluster horde in this.m_clusters)
            {
                foreach (EntityPlayer entityPlayer in horde.players)
                {
                    if ((_crateToInspect - new Vector2(entityPlayer.position.x, entityPlayer.position.z)).sqrMagnitude < _skipRadius)
                    {
                        flag = false;
                        break;
                    }
                }
                if (!flag)
                {
                    break;
                }
            }
            if (flag)
            {
                break;
            }
            _crateToInspect += _increment * _incrementStep;
        }
        return _crateToInspect;
    }

    /// <summary>
    /// Each player joins the first cluster that accepts them, so the grouping depends on the order
    /// of players. A player no cluster accepts starts a new cluster at their own x/z position.
    /// </summary>
    private void gatherHordes(EntityPlayer[] _players)
    {
        this.m_clusters = new List<AIAirDrop.HordeCluster>();
        foreach (EntityPlayer entityPlayer in _players)
        {
            bool flag = true;
            foreach (AIAirDrop.HordeCluster hordeCluster in this.m_clusters)
            {
                if (this.tryAddPlayerToCluster(entityPlayer, hordeCluster))
                {
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                AIAirDrop.HordeCluster hordeCluster2 = new AIAirDrop.HordeCluster();
                hordeCluster2.targetDistance = 30f;
                hordeCluster2.position = new Vector2(entityPlayer.position.x, entityPlayer.position.z);
                hordeCluster2.players.Add(entityPlayer);
                this.m_clusters.Add(hordeCluster2);
            }
        }
    }

    /// <summary>
    /// The candidate centre is the midpoint of the current centre and the newcomer. Everyone must
    /// be within squared distance 70 of it. For example, with a centre at (0,0) and a newcomer at
    /// (10,0), the midpoint is (5,0) and both are at 25, so the newcomer joins. A newcomer at
    /// (20,0) gives 100 and is rejected.
    /// </summary>
    private bool tryAddPlayerToCluster(EntityPlayer _p, AIAirDrop.HordeCluster _horde)
    {
        Vector2 vector = _horde.position + new Vector2(_p.position.x, _p.position.z);
        vector.Scale(new Vector2(0.5f, 0.5f));
        float num = this.distanceFromPointSq(_p, vector);
        if (num > 70f)
        {
            return false;
        }
        foreach (EntityPlayer p in _horde.players)
        {
            num = Mathf.Max(num, this.distanceFromPointSq(p, vector));
            if (num > 70f)
            {
                return false;
            }
        }
        // Cluster state changes only after every member has passed, so a rejected player leaves
        // the cluster as it was.
        _horde.position = vector;
        _horde.targetDistance = Mathf.Max(num, 30f);
        _horde.players.Add(_p);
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
    private static void getSingleLandingCountRange(int _playerCount, out int count, out int numDrops)
    {
        if (_playerCount < 6)
        {
            count = 1;
            numDrops = 1;
        }
        else if (_playerCount < 11)
        {
            count = 2;
            numDrops = 2;
        }
        else
        {
            count = 2;
            numDrops = 3;
        }
    }

    private static void getLandingCountRange(int _playerCount, int _hordeCount, out int totalLandings, out int numPlanes)
    {
        int minLandings;
        int maxLandings;
        AIAirDrop.getSingleLandingCountRange(_playerCount, out minLandings, out maxLandings);
        // Integer Random.Range excludes its maximum, hence the +1.
        totalLandings = UnityEngine.Random.Range(minLandings, maxLandings + 1);
        // One plane per cluster, sometimes one extra, limited to 1 to 4 planes.
        numPlanes = Math.Max(1, Math.Min(_hordeCount + UnityEngine.Random.Range(0, 2), 4));
        // If the division gives under 1 or over 3 crates per plane, the count is recomputed. For
        // example, 2 landings over 3 planes gives 0 per plane, so a single plane carries both.
        if (totalLandings / numPlanes < 1 || totalLandings / numPlanes > 3)
        {
            numPlanes = Math.Min(1, Mathf.CeilToInt((float)totalLandings / 3f));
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

    private class HordeCluster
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
