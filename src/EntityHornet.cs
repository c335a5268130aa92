/*
 * Each tick the hornet counts down its bite cooldown and picks a new fly target once it has
 * reached the old one or strayed far from it. Every few ticks it checks a straight course and
 * thrusts toward that target. It then drops dead targets, looks for the closest visible player
 * from time to time, and faces and bites that target when close enough. currentFlyPosition,
 * isReturningHome and the cooldown fields carry this plan between ticks. DamageEntity marks crouching
 * hits with the sneak multiplier, which ProcessDamageResponseLocal reads back to notify the
 * attacking local player.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityHornet : EntityFlying
{
    public EntityHornet()
    {
    }

    protected override void Awake()
    {
        BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
        if (boxCollider)
        {
            boxCollider.center = new Vector3(0f, 0.35f, 0f);
            boxCollider.size = new Vector3(0.4f, 0.4f, 0.4f);
        }
        base.Awake();
        Transform beeChest = base.transform.Find("c_bee_chest01");
        if (beeChest)
        {
            beeChest.gameObject.SetActive(false);
        }
    }

    public override void Init(int _entityClass)
    {
        base.Init(_entityClass);
        emodel.SetVisible(true);
        // Both init paths set up the navigator the same way.
        getNavigator().setCanDrown(true);
        getNavigator().setInWater(false);
    }

    public override void InitFromPrefab(int _entityClass)
    {
        base.InitFromPrefab(_entityClass);
        emodel.SetVisible(true);
        getNavigator().setCanDrown(true);
        getNavigator().setInWater(false);
    }

    protected override void updateTasks()
    {
        if (GamePrefs.GetBool(EnumGamePrefs.DebugStopEnemiesMoving) || GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.Game)
        {
            return;
        }
        if (numTicksAttackCooldown > 0)
        {
            numTicksAttackCooldown--;
        }
        if (numTicksAttackCooldown <= 0)
        {
            // v is taken before any retarget below, so the thrust step uses this offset.
            Vector3 v = currentFlyPosition - position;
            float sqrMagnitude = v.sqrMagnitude;
            // A new target is chosen when closer than 1 unit or farther than 48.
            if (sqrMagnitude < 1f || sqrMagnitude > 48f * 48f)
            {
                if (!isWithinHomeDistanceCurrentPosition())
                {
                    Vector3 homeTarget = RandomPositionGenerator.CalcTowards(this, 2 * getMaximumHomeDistance(), 2 * getMaximumHomeDistance(), getHomePosition().position.ToVector3());
                    // A zero result means no point was found, so the old target stays.
                    if (!homeTarget.Equals(UnityEngine.Vector3.zero))
                    {
                        currentFlyPosition = homeTarget;
                        isReturningHome = true;
                    }
                }
                else
                {
                    // A false isReturningHome lets the attack and face-target step at the end run.
                    isReturningHome = false;
                    if (GetRevengeTarget() != null)
                    {
                        // Within 48 units, half the time the hornet aims 1 unit above the target;
                        // otherwise each axis gets a random offset in [-16, 16).
                        if ((GetRevengeTarget().GetDistanceSq(this) < 48f*48f) && (UnityEngine.Random.value <= 0.5f))
                        {
                            currentFlyPosition = GetRevengeTarget().GetPosition() + Vector3.up;
                        }
                        else
                        {
                            currentFlyPosition = GetPosition() + new Vector3((float)((rand.NextDouble() * 2.0 - 1.0) * 16.0), (float)((rand.NextDouble() * 2.0 - 1.0) * 16.0), (float)((rand.NextDouble() * 2.0 - 1.0) * 16.0));
                        }
                    }
                    else
                    {
                        currentFlyPosition = GetPosition() + new Vector3((float)((rand.NextDouble() * 2.0 - 1.0) * 16.0), (float)((rand.NextDouble() * 2.0 - 1.0) * 16.0), (float)((rand.NextDouble() * 2.0 - 1.0) * 16.0));
                    }
                    currentFlyPosition.y = Mathf.Min(currentFlyPosition.y, 250f);
                }
            }

            // With post-decrement, a cooldown of 0 becomes -1 and then gets 2 to 6 added, so this
            // check runs every 2 to 6 ticks.
            if (courseChangeCooldown-- <= 0)
            {
                courseChangeCooldown += rand.Next(5) + 2;
                if (isCourseTraversable(currentFlyPosition, out float targetDistance))
                {
                    motion += v / targetDistance * 0.1f;
                }
                else
                {
                    // A blocked course resets the target to the hornet's own spot, so its offset
                    // is under 1 and a new target is chosen on the next planning tick.
                    currentFlyPosition = GetPosition();
                }
            }
        }
        if ((GetRevengeTarget() != null) && GetRevengeTarget().IsDead())
        {
            SetRevengeTarget(null);
        }
        // aggroCooldown only counts down while a target exists. A visible closest player within 48
        // units replaces the current target, and any target resets the rescan to 20 ticks.
        if ((GetRevengeTarget() == null) || (aggroCooldown-- <= 0))
        {
            EntityPlayer player = world.GetClosestPlayer(this, backToHomeDistance, false);
            if (CanSee(player))
            {
                SetRevengeTarget(player);
            }
            if (GetRevengeTarget() != null)
            {
                aggroCooldown = 20;
            }
        }

        float targetDistanceSq = 0f;
        // targetDistanceSq is assigned only when the earlier conditions hold.
        if (!isReturningHome && (GetRevengeTarget() != null) && (targetDistanceSq = GetRevengeTarget().GetDistanceSq(this)) < 48f*48f)
        {
            rotation.y = (Mathf.Atan2(GetRevengeTarget().position.x - position.x, GetRevengeTarget().position.z - position.z) * 180f) / 3.141593f;
            // A bite needs a squared distance under 2.8 (about 1.67 units) and the hornet's height
            // between the target's feet and head. Attack(false) must succeed before the cooldown
            // is set and Attack(true) runs.
            if ((numTicksAttackCooldown <= 0) && (targetDistanceSq < 2.8f) && (position.y >= GetRevengeTarget().position.y) && (position.y <= GetRevengeTarget().getHeadPosition().y) && Attack(false))
            {
                numTicksAttackCooldown = GetAttackTimeoutTicks();
                bool attacked = Attack(true);
            }
        }
        else
        {
            rotation.y = (Mathf.Atan2(motion.x, motion.z) * 180f) / 3.141593f;
        }
    }

    /// <summary>
    /// Moves a copy of the bounding box forward one unit at a time toward the target and fails on
    /// the first collision. For a distance of 5 it checks three steps; under 1.5 it skips the check
    /// entirely. The out distance normalises the caller's thrust.
    /// </summary>
    private bool isCourseTraversable(Vector3 _targetPos, out float _targetDist)
    {
        float dx = _targetPos.x - position.x;
        float dy = _targetPos.y - position.y;
        float dz = _targetPos.z - position.z;
        _targetDist = Mathf.Sqrt((((dx * dx) + (dy * dy)) + (dz * dz)));
        if (_targetDist < 1.5f)
        {
            return true;
        }
        dx /= _targetDist;
        dy /= _targetDist;
        dz /= _targetDist;
        Bounds bounds = boundingBox;
        // Any hit returns at once, so clearing once is enough for the loop.
        bufferedBounds.Clear();
        for (int i = 1; i < (_targetDist - 1f); i++)
        {
            bounds.center = (bounds.center + new Vector3(dx, dy, dz));
            world.GetCollidingBounds(this, bounds, bufferedBounds);
            if (bufferedBounds.Count > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Left empty so hornets take no fall handling.
    /// </summary>
    protected override void falling(float _fallDistance, Vector3 _fallMotion)
    {
    }

    protected override bool isDetailedHeadBodyColliders()
    {
        return true;
    }

    protected override bool isRadiationSensitive()
    {
        return false;
    }

    public override int DamageEntity(DamageSource _damageSource, int _strength, bool _criticalHit, float impulseScale)
    {
        // A sneak bonus applies only when the hornet has no target yet, the attacker is known and
        // crouching, and the hit is bullet or melee.
        if (GetRevengeTarget() == null && _damageSource.getEntityId() != -1)
        {
            EntityAlive entity = world.GetEntity(_damageSource.getEntityId()) as EntityAlive;
            if (entity != null && entity.IsCrouching && (_damageSource.GetName() == EnumDamageSourceType.Bullet || _damageSource.GetName() == EnumDamageSourceType.Melee))
            {
                _damageSource.DamageMultiplier = Constants.cSneakDamageMultiplier;
            }
        }
        return base.DamageEntity(_damageSource, _strength, _criticalHit, impulseScale);
    }

    public override void ProcessDamageResponseLocal(DamageResponse _dmResponse)
    {
        // The multiplier value serves as the sneak marker set in DamageEntity.
        if (_dmResponse.Source.DamageMultiplier == Constants.cSneakDamageMultiplier)
        {
            EntityPlayerLocal localPlayer = world.GetLocalPlayer();
            if (localPlayer != null && localPlayer.entityId == _dmResponse.Source.getEntityId())
            {
                localPlayer.NotifySneakDamage();
            }
        }
        base.ProcessDamageResponseLocal(_dmResponse);
    }

    /// <summary>
    /// Also used as the radius of the player search.
    /// </summary>
    private const float backToHomeDistance = 48f;
    private int courseChangeCooldown;
    /// <summary>
    /// The point the hornet is heading to, kept between ticks.
    /// </summary>
    private Vector3 currentFlyPosition;
    /// <summary>
    /// True while the hornet is heading back toward home.
    /// </summary>
    private bool isReturningHome;
    private int aggroCooldown;
    private int numTicksAttackCooldown;
    private List<Bounds> bufferedBounds = new List<Bounds>();
}
