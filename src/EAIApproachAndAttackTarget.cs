/*
 * Drives an enemy toward its current attack target: it repaths every 10 to 24 ticks, attacks once
 * within the squared range of the held item's first action, or eats the target if it was already
 * dead when chosen. With a positive max chase time, a revenge timer drops by 0.05 each Update.
 * When it runs out the entity gives up, paths back to ChaseReturnLocation at wander speed and sets
 * its first blocking target task to run. A hit in either direction refills the timer. CanExecute
 * must set attackTarget before Start pathfinds to it, and Reset ends the run.
 */
using System;
using Legacy;
using UnityEngine;

public class EAIApproachAndAttackTarget : EAIBase
{
    /// <summary>
    /// Defaults to no long memory, so Continue never checks the entity's home distance.
    /// </summary>
    public EAIApproachAndAttackTarget() : this(false)
    {
    }

    /// <summary>
    /// _longMemory becomes longMemory. Mutex bits 3 are the same value EAIApproachSpot uses, while
    /// EAIBlockingTargetTask uses 1 and EAIBreakBlock uses 8.
    /// </summary>
    public EAIApproachAndAttackTarget(bool _longMemory)
    {
        this.delayCounter = 0;
        this.longMemory = _longMemory;
        this.MutexBits = 3;
    }

    public override void SetPar1(string _className)
    {
          // Type.GetType returns null for a name it cannot resolve, and CanExecute then always
          // returns false.
          this.classToAttack = Type.GetType(_className);
    }

    public override void SetPar2(string _maxChaseTime)
    {
        // A value of zero or less turns off the whole give-up and return logic in Continue and
        // Update.
        this.maxChaseTime = Utils.ParseFloat(_maxChaseTime);
    }

    public override bool CanExecute()
    {
        using (ProfilerUsingFactory.Profile("EAIApproachAndAttackTarget.CanExecute"))
        {
            // A stunned entity never starts this task.
            if (this.theEntity.bodyDamage.CurrentStun != EnumEntityStunType.None)
            {
                return false;
            }

            this.attackTarget = this.theEntity.GetAttackTarget();
            if (this.attackTarget == null)
            {
                return false;
            }

            // Whether the target was dead when chosen fixes eat mode or attack mode for the whole
            // run. Continue ends the run if this state later flips.
            this.targetWasDead = this.attackTarget.IsDead();
            if (this.classToAttack == null)
            {
                return false;
            }

            // The target must be an instance of classToAttack or of a subclass of it.
            return this.classToAttack.IsAssignableFrom(this.attackTarget.GetType());
        }
    }

    public override bool Continue()
    {
        using (ProfilerUsingFactory.Profile("EAIApproachAndAttackTarget.Continue"))
        {
            if (this.theEntity.bodyDamage.CurrentStun != EnumEntityStunType.None)
            {
                return false;
            }

            // The revenge checks only run once the timer has expired, which also covers the first
            // call after Reset zeroes it.
            if (this.revengeTimer <= 0f)
            {
                if (this.maxChaseTime > 0f)
                {
                    // If the revenge target is not the current attack target, the chase is over.
                    // The task keeps running only until Update clears ChaseReturnLocation at the
                    // end of the path home.
                    if (this.theEntity.GetRevengeTarget() == null || this.theEntity.GetAttackTarget() == null || this.theEntity.GetAttackTarget() != this.theEntity.GetRevengeTarget())
                    {
                        return this.theEntity.ChaseReturnLocation != Vector3.zero;
                    }

                    // Otherwise a fresh revenge hit from this same target restarts the chase. An
                    // existing return point is kept, the revenge target is used up and the timer
                    // is refilled.
                    if (this.theEntity.ChaseReturnLocation == Vector3.zero)
                    {
                        this.theEntity.ChaseReturnLocation = this.theEntity.GetPosition();
                    }

                    this.theEntity.SetRevengeTarget(null);
                    this.revengeTimer = this.maxChaseTime;
                }
            }

            this.attackTarget = this.theEntity.GetAttackTarget();
            if (this.attackTarget == null)
            {
                return false;
            }

            // Stops when a live target dies or a dead target stops counting as dead.
            if (this.attackTarget.IsDead() != this.targetWasDead)
            {
                return false;
            }

            // With long memory, the floored block coordinates of the target must stay within the
            // entity's home distance.
            return !this.longMemory || this.theEntity.isWithinHomeDistance(Utils.Fastfloor(this.attackTarget.position.x), Utils.Fastfloor(this.attackTarget.position.y), Utils.Fastfloor(this.attackTarget.position.z));
        }
    }

    public override void Start()
    {
        // An existing return point is kept, so chained chases all lead back to the first spot. A
        // new point is stored at floored coordinates.
        this.revengeTimer = this.maxChaseTime;
        if (this.theEntity.ChaseReturnLocation == Vector3.zero)
        {
            this.theEntity.ChaseReturnLocation = new Vector3(Utils.Fastfloor(this.theEntity.position.x), Utils.Fastfloor(this.theEntity.position.y), Utils.Fastfloor(this.theEntity.position.z));
        }

        PathFinderThread.Instance.FindPath(this.theEntity, this.attackTarget.GetPosition() + Vector3.up, this.theEntity.GetApproachSpeed(), this);
        this.calcPathCounter = 0;
    }

    public override void Reset()
    {
        this.revengeTimer = 0f;
        this.attackTarget = null;
        this.wasSeeTarget = false;
        this.attackedTarget = false;
        this.needsTimeoutPath = false;
        this.needsNewPath = false;
        this.theEntity.IsEating = false;
        this.theEntity.getNavigator().clearPathEntity();
        if (taskBlockingTarget != null)
        {
            taskBlockingTarget.bShouldRun = false;
        }
    }

    public override void Update()
    {
        bool isWander = false;
        // Chase timing only applies to live targets when a positive max chase time is set.
        if (this.maxChaseTime > 0f && !this.targetWasDead)
        {
            if (this.revengeTimer <= 0f)
            {
                // While returning, a missing or finished path means the entity is home. Clearing
                // ChaseReturnLocation then makes Continue return false.
                if (this.theEntity.getNavigator().getPath() == null || this.theEntity.getNavigator().getPath().isFinished())
                {
                    this.theEntity.ChaseReturnLocation = Vector3.zero;
                    return;
                }

                this.calcPathCounter = this.calcPathCounter - 1;
                if (this.calcPathCounter <= 0)
                {
                    // Next(15) gives 0 to 14, so the path home is refreshed every 10 to 24 ticks.
                    this.calcPathCounter = 10 + this.theEntity.GetRandom().Next(15);
                    PathFinderThread.Instance.FindPath(this.theEntity, this.theEntity.ChaseReturnLocation, this.theEntity.GetWanderSpeed(), this);
                }

                isWander = true;
            }
            else
            {
                // For example, a max chase time of 3 expires after 60 Updates without a hit.
                this.revengeTimer -= 0.05f;
                if (this.revengeTimer <= 0f)
                {
                    if (taskBlockingTarget == null)
                    {
                        // The blocking task is looked up once and cached; only the first task the
                        // entity returns is used.
                        EAIBlockingTargetTask[] blockingTasks = this.theEntity.GetTargetTasks<EAIBlockingTargetTask>();
                        if (blockingTasks != null)
                        {
                            taskBlockingTarget = blockingTasks[0];
                        }
                    }

                    if (taskBlockingTarget != null)
                    {
                        // Setting this flag makes the blocking task's CanExecute and Continue
                        // return true.
                        taskBlockingTarget.bShouldRun = true;
                    }

                    this.theEntity.SetLookPosition(Vector3.zero);
                    this.calcPathCounter = 10 + this.theEntity.GetRandom().Next(15);
                    PathFinderThread.Instance.FindPath(this.theEntity, this.theEntity.ChaseReturnLocation, this.theEntity.GetWanderSpeed(), this);
                    isWander = true;
                    this.theEntity.PlayGiveUpSound();
                }
            }
        }

        if (this.attackTarget == null)
        {
            return;
        }

        // Aim point is the target's x and z at the bottom of its bounding box. A dead target with
        // a pelvis transform uses that transform's position instead.
        Vector3 aimPos = new Vector3(this.attackTarget.position.x, this.attackTarget.boundingBox.min.y, this.attackTarget.position.z);
        if (this.targetWasDead && this.attackTarget.emodel != null && this.attackTarget.emodel.bipedPelvisTransform != null)
        {
            aimPos = this.attackTarget.emodel.bipedPelvisTransform.position;
        }

        // Once eating has started, every later Update only turns toward the body (unless the
        // entity has no arms and legs) and returns.
        if (this.attackedTarget)
        {
            if (!this.theEntity.bodyDamage.HasNoArmsAndLegs)
            {
                this.theEntity.RotateTo(aimPos.x, aimPos.y, aimPos.z, 30f, 30f);
            }

            return;
        }

        // While chasing and not yet in range, repath to the target every 10 to 24 ticks. This is
        // skipped for dead targets and while a direct fallback move is pending.
        if (!isWander && !this.wasSeeTarget)
        {
            this.calcPathCounter = this.calcPathCounter - 1;
            if (this.calcPathCounter <= 0 && !this.targetWasDead && !this.needsNewPath)
            {
                this.calcPathCounter = 10 + this.theEntity.GetRandom().Next(15);
                PathFinderThread.Instance.FindPath(this.theEntity, this.attackTarget.GetPosition() + Vector3.up, this.theEntity.GetApproachSpeed(), this);
            }
        }

        // While climbing, no sight, range or attack handling happens.
        if (this.theEntity.Climbing)
        {
            return;
        }

        this.seeTarget = this.theEntity.CanSee(this.attackTarget);
        bool noActivePath = false;
        // noActivePath means there is no active path while chasing. It later lets an in-range dead target
        // start being eaten.
        if (!isWander)
        {
            if (this.theEntity.getNavigator().getPath() == null || this.theEntity.getNavigator().getPath().isFinished())
            {
                noActivePath = true;
            }
        }

        float sqrMagnitude = this.theEntity.GetDistanceSq(aimPos);
        ItemAction attackAction = this.theEntity.inventory.holdingItem.Actions[0];
        // Ranges are squared. Range 1.5 gives 2.25, eating uses a fixed 1.2, and a null action
        // gives float.MaxValue so every distance counts as in range. halfAttackRangeSq is half the squared
        // range, about 0.71 times the linear range.
        float attackRange = !this.targetWasDead ? (attackAction == null ? float.MaxValue : attackAction.Range * attackAction.Range) : 1.2f;
        float halfAttackRangeSq = attackRange * 0.5f;
        // Out of range: look at the target's head only if it is seen, the entity is chasing with a
        // path, and it is not breaking blocks.
        if (sqrMagnitude > attackRange)
        {
            this.seeTarget = this.seeTarget && !isWander && !noActivePath;
            this.theEntity.SetLookPosition(this.seeTarget && !this.theEntity.IsBreakingBlocks ? this.attackTarget.getHeadPosition() : Vector3.zero);
            this.wasSeeTarget = false;
            // When the navigator is idle, the first pass does a full pathfind to the aim point.
            // Later passes set needsNewPath and walk straight at the aim point if it is within 1.5
            // in height. A full repath happens only when the counter has expired for a live
            // target, or when the height gap is too large.
            if (this.theEntity.getNavigator().noPathAndNotPlanningOne())
            {
                this.needsNewPath = this.needsTimeoutPath;
                if (this.needsNewPath)
                {
                    this.calcPathCounter = this.calcPathCounter - 1;
                    if (!(this.calcPathCounter <= 0 && !this.targetWasDead))
                    {
                        if (Mathf.Abs(this.theEntity.GetPosition().y - aimPos.y) < 1.5f)
                        {
                            this.theEntity.getMoveHelper().setMoveTo(aimPos.x, aimPos.y, aimPos.z, this.theEntity.GetApproachSpeed());
                            this.theEntity.IsEating = false;
                            return;
                        }
                    }
                }

                this.calcPathCounter = 10 + this.theEntity.GetRandom().Next(15);
                PathFinderThread.Instance.FindPath(this.theEntity, aimPos + Vector3.up, this.theEntity.GetApproachSpeed(), this);
                this.needsTimeoutPath = true;
            }

            this.theEntity.IsEating = false;
            return;
        }

        if (!isWander)
        {
            // In range and chasing: look at the head only while seen, and turn the body unless the
            // entity has no arms and legs.
            this.theEntity.SetLookPosition(!this.seeTarget ? Vector3.zero : this.attackTarget.getHeadPosition());
            if (!this.theEntity.bodyDamage.HasNoArmsAndLegs)
            {
                this.theEntity.RotateTo(aimPos.x, aimPos.y, aimPos.z, 30f, 30f);
            }
        }

        this.wasSeeTarget = true;
        // Being in range ends any block or door breaking flags that other tasks set.
        this.theEntity.IsBreakingBlocks = false;
        this.theEntity.IsBreakingDoors = false;
        this.theEntity.IsEating = false;
        // Within half the squared range, the path is dropped and noActivePath is set, so a dead target
        // starts being eaten.
        if (sqrMagnitude <= halfAttackRangeSq)
        {
            this.theEntity.getNavigator().clearPathEntity();
            noActivePath = true;
        }

        if (this.targetWasDead)
        {
            // Eating needs a model with an avatar controller; without one, the entity just stands
            // at the body.
            if (noActivePath && this.theEntity.emodel != null && this.theEntity.emodel.avatarController != null)
            {
                this.theEntity.IsEating = true;
                this.attackedTarget = true;
                this.delayCounter = this.theEntity.GetAttackTimeoutTicks();
                this.theEntity.PlayOneShot("zombieeat");
            }

            if (this.attackedTarget)
            {
                this.delayCounter = Utils.FastMax(this.delayCounter - 1, 0);
                if (this.delayCounter <= 0)
                {
                    this.theEntity.PlayOneShot("zombieeat");
                    this.delayCounter = this.theEntity.GetAttackTimeoutTicks();
                }
            }
        }
        else
        {
            // Only attacks when GetTargetIfAttackedNow reports this same target.
            Entity target = this.theEntity.GetTargetIfAttackedNow();
            if (target != this.attackTarget)
            {
                return;
            }

            // A hit in either direction refills the revenge timer and stops the blocking task.
            // Both damaged-target markers are then cleared so the same hit does not count twice.
            if (this.theEntity.GetDamagedTarget() == this.attackTarget || (this.attackTarget != null && this.attackTarget.GetDamagedTarget() == this.theEntity))
            {
                this.revengeTimer = this.maxChaseTime;
                if (taskBlockingTarget != null)
                {
                    taskBlockingTarget.bShouldRun = false;
                }

                this.theEntity.ClearDamagedTarget();
                if (this.attackTarget)
                {
                    this.attackTarget.ClearDamagedTarget();
                }
            }

            // delayCounter is the attack cooldown in Updates and never drops below 0.
            this.delayCounter = Utils.FastMax(this.delayCounter - 1, 0);
            if (this.delayCounter > 0)
            {
                return;
            }

            // Attack(true) and a restarted cooldown follow only when Attack(false) returns true.
            if (this.theEntity.Attack(false))
            {
                this.delayCounter = this.theEntity.GetAttackTimeoutTicks();
                this.theEntity.Attack(true);
            }
        }
    }

    public override string ToString()
    {
        return base.ToString() + ",Target:" + ((this.attackTarget != null) ? this.attackTarget.EntityName : "none") + ",See:" + (!this.seeTarget ? "False" : "True");
    }

    private EntityAlive attackTarget;
    private int delayCounter;
    private bool longMemory;
    private Type classToAttack;
    private int calcPathCounter;
    /// <summary>
    /// Counts down from maxChaseTime by 0.05 per Update; a value of 0 or less means the chase has
    /// expired.
    /// </summary>
    private float revengeTimer;
    private float maxChaseTime;
    private bool seeTarget;
    private bool wasSeeTarget;
    /// <summary>
    /// Cached on first expiry and reused across runs.
    /// </summary>
    private EAIBlockingTargetTask taskBlockingTarget;
    private bool attackedTarget;
    /// <summary>
    /// Set once a direct move toward the aim point is in use instead of a fresh pathfind.
    /// </summary>
    private bool needsNewPath;
    private bool targetWasDead;
    /// <summary>
    /// False until the first full pathfind made from the out-of-range branch.
    /// </summary>
    private bool needsTimeoutPath;
}
