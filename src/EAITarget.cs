/// <summary>
/// Base for tasks that choose and keep an attack target: check filters candidates by life, home
/// range, sight and a cached reachability verdict, while Continue holds the target while it lives,
/// stays in range and has not been unseen too long; Reset clears it.
/// </summary>
public abstract class EAITarget : EAIBase
{
    public EAITarget(float _maxXZDistance, bool _shouldCheckSight) : this(_maxXZDistance, _shouldCheckSight, false)
    {
    }

    public EAITarget(float _maxXZDistance, bool _shouldCheckSight, bool _useCanSeeCache)
    {
        this.maxXZDistance = _maxXZDistance;
        this.shouldCheckSight = _shouldCheckSight;
        this.UseCanSeeCache = _useCanSeeCache;
    }

    public override bool Continue()
    {
        EntityAlive attackTarget = this.theEntity.GetAttackTarget();
        if (!attackTarget)
        {
            return false;
        }
        if (!attackTarget.IsAlive())
        {
            return false;
        }
        // Squares avoid a root: with maxXZDistance 20 the target is dropped past squared distance
        // 400.
        if (this.theEntity.GetDistanceSq(attackTarget) > this.maxXZDistance * this.maxXZDistance)
        {
            return false;
        }

        if (this.shouldCheckSight)
        {
            if (!this.theEntity.CanSee(attackTarget))
            {
                // Post-increment: 600 unseen calls in a row keep the target, the 601st drops it; a
                // sighting resets the count.
                return this.unseenMemoryTicks++ < 600;
            }
            this.unseenMemoryTicks = 0;
        }
        return true;
    }

    public override void Start()
    {
        this.verdictTicks = 0;
        this.reachableVerdict = 0;
        this.unseenMemoryTicks = 0;
    }

    public override void Reset()
    {
        this.theEntity.SetAttackTarget(null, 0);
    }

    protected bool check(EntityPlayer _e)
    {
        if (_e == null) return false;
        // Feral creatures, or any on enemy difficulty 1, take a player within 100 at night,
        // skipping the sight, home and cache checks.
        if (theEntity.isFeral || GameStats.GetInt(EnumGameStats.EnemyDifficulty) == (int)EnumEnemyDifficulty.Feral)
        {
            if (!theEntity.world.IsDaytime())
            {
                if (theEntity.GetDistance(_e) <= 100f)
                    return true;
            }
        }
        // Within 1.5 a player is taken even when the general check rejects it.
        return check((EntityAlive)_e) || theEntity.GetDistance(_e) < 1.5f;
    }

    protected bool check(EntityAlive _e)
    {
        if (!_e)
        {
            return false;
        }

        if (_e == this.theEntity)
        {
            return false;
        }

        if (!_e.IsAlive())
        {
            return false;
        }

        Vector3i blockPos = World.worldToBlockPos(_e.position);
        if (!this.theEntity.isWithinHomeDistance(blockPos.x, blockPos.y, blockPos.z))
        {
            return false;
        }

        bool canSee = this.theEntity.CanSee(_e);
        if (this.shouldCheckSight && !canSee)
        {
            return false;
        }

        if (this.UseCanSeeCache)
        {
            // The countdown and verdict are shared across candidates: 1 means reachable, 2
            // rejects, until the countdown runs out.
            if (--this.verdictTicks <= 0)
            {
                this.reachableVerdict = 0;
            }
            if (this.reachableVerdict == 0)
            {
                this.reachableVerdict = CanReachTarget(_e) ? 1 : 2;
            }
            if (this.reachableVerdict == 2)
            {
                return false;
            }
        }
        return true;
    }

    private bool CanReachTarget(EntityAlive e)
    {
        // Next(5) gives 0 to 4, so the verdict lasts 10 to 14 checks.
        verdictTicks = 10 + theEntity.GetRandom().Next(5);
        Legacy.PathEntity pathEntity = theEntity.getNavigator().GetPathToEntity(e, theEntity.IsAlert);
        if (pathEntity == null)
        {
            return false;
        }

        Legacy.PathPoint finalPathPoint = pathEntity.getFinalPathPoint();
        if (finalPathPoint == null)
        {
            return false;
        }

        // Allows the path end to be one block off, diagonals included: end (10,5) against a target
        // floored to (11,6) gives 2, accepted; 2 blocks on one axis gives 4, rejected.
        int dx = finalPathPoint.xCoord - Utils.Fastfloor(e.position.x);
        int dz = finalPathPoint.zCoord - Utils.Fastfloor(e.position.z);
        return dx * dx + dz * dz <= 2.3;
    }

    protected float maxXZDistance;

    private bool shouldCheckSight, UseCanSeeCache;

    private int reachableVerdict;

    private int verdictTicks;

    private int unseenMemoryTicks;
}
