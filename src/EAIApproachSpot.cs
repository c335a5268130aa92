/*
 * Moves the entity toward either its investigate position or a random spot near its current
 * director marker, repathing at approach speed every 10 to 24 ticks. CanExecute chooses the goal,
 * with the investigate position taking priority, and takes a reference on the marker. Reset
 * releases that reference, so each successful CanExecute is matched by a Reset. Continue stops
 * when the entity arrives, when its path ends near the spot, or when the goal source changes. On
 * arrival it clears the investigate position.
 */
using Legacy;
using UnityEngine;

public class EAIApproachSpot : EAIBase
{
    private IAIDirectorMarker aiDirectorMarker;
    private Vector3 approachSpot;
    private Vector3 investigatePos;
    private bool followingInvestigatePos;
    private int calcPathCounter;
    /// <summary>
    /// Stays true until Update first sees a path. Until then Continue does not require a path,
    /// which covers the time the path finder thread needs.
    /// </summary>
    private bool IsPathing = true;

    public EAIApproachSpot()
    {
        this.aiDirectorMarker = null;
        this.MutexBits = 3;
    }

    public override bool CanExecute()
    {
        bool hasSpot = false;
        this.aiDirectorMarker = this.theEntity.CurrentDirectorMarker;
        if (this.theEntity.HasInvestigatePosition)
        {
            this.aiDirectorMarker = null;
            this.followingInvestigatePos = true;
            this.investigatePos = this.theEntity.InvestigatePosition;
            this.approachSpot = this.investigatePos;
            hasSpot = true;
        }
        else if (this.aiDirectorMarker != null)
        {
            if (this.aiDirectorMarker.Valid || !this.theEntity.HasInvestigatePosition)
            {
                Vector3 v = this.theEntity.GetPosition() - this.aiDirectorMarker.TargetPosition;
                if (v.sqrMagnitude > 1f)
                {
                    // Spot radius is 60 percent of the marker's max radius, at least 1. For
                    // example, a max radius of 10 gives 6.
                    int spotRadius = (int)Mathf.Max(this.aiDirectorMarker.MaxRadius * 0.6f, 1f);
                    this.approachSpot = global::RandomPositionGenerator.CalcNear(this.theEntity, this.aiDirectorMarker.TargetPosition, spotRadius, 0);
                }
                else
                {
                    this.approachSpot = this.aiDirectorMarker.Position;
                }

                // This reference is released in Reset.
                this.aiDirectorMarker.Reference();
                hasSpot = true;
            }
        }

        return hasSpot;
    }

    public override bool Continue()
    {
        // A different, valid director marker on the entity takes over, unless the entity is
        // following an investigate position.
        if (this.theEntity.CurrentDirectorMarker != null && this.theEntity.CurrentDirectorMarker != this.aiDirectorMarker && !this.followingInvestigatePos && this.theEntity.CurrentDirectorMarker.Valid)
        {
            return false;
        }

        // Without a valid marker, stop if the investigate state turned on or off, or if the
        // investigate position moved.
        if ((this.aiDirectorMarker == null || !this.aiDirectorMarker.Valid) && (this.theEntity.HasInvestigatePosition != this.followingInvestigatePos || (this.followingInvestigatePos && this.theEntity.InvestigatePosition != this.investigatePos)))
        {
            return false;
        }

        if (!this.IsPathing)
        {
            if (this.theEntity.getNavigator().getPath() == null)
            {
                return false;
            }
        }

        Vector3 v = this.theEntity.GetPosition() - this.approachSpot;
        // A squared distance of 2.5 means arrival within about 1.58 units.
        if (v.sqrMagnitude < 2.5f)
        {
            if (this.followingInvestigatePos)
            {
                this.theEntity.SetInvestigatePosition(Vector3.zero, 0);
            }

            return false;
        }

        // Within 10 units on a finished path: if the path's last point is within 1.3 units of the
        // spot horizontally (y ignored), the path gets no closer, so the task stops.
        if (v.sqrMagnitude <= 100f && this.theEntity.getNavigator().getPath() != null && this.theEntity.getNavigator().getPath().isFinished())
        {
            Legacy.PathEntity path = this.theEntity.getNavigator().getPath();
            Vector3 pathEnd = new Vector3(path.getFinalPathPoint().xCoord, path.getFinalPathPoint().yCoord, path.getFinalPathPoint().zCoord);
            Vector3 spotOffset = this.approachSpot - pathEnd;
            spotOffset.y = 0f;
            if (spotOffset.sqrMagnitude < 1.3 * 1.3)
            {
                if (this.followingInvestigatePos)
                {
                    this.theEntity.SetInvestigatePosition(Vector3.zero, 0);
                }

                return false;
            }
        }

        return true;
    }

    public override void Start()
    {
        this.FindPathToSpot();
    }

    public override void Update()
    {
        Legacy.PathEntity path = this.theEntity.getNavigator().getPath();
        if (path != null)
        {
            this.IsPathing = false;
        }

        bool isMoving = false;
        if (path != null)
        {
            if (!path.isFinished() && !this.theEntity.isCollidedHorizontally)
            {
                isMoving = true;
            }
        }

        if (this.theEntity.IsInWater())
        {
            isMoving = true;
        }

        if (Mathf.Abs(this.theEntity.speedForward) > 0.01f || Mathf.Abs(this.theEntity.speedStrafe) > 0.01f)
        {
            isMoving = true;
        }

        // The entity looks at the spot only while moving: following a path without hitting a wall,
        // swimming, or with forward or strafe speed above 0.01.
        if (isMoving)
        {
            this.theEntity.SetLookPosition(this.approachSpot);
        }

        // Pre-decrement, so a counter of 1 repaths on this Update.
        if (--this.calcPathCounter <= 0)
        {
            this.FindPathToSpot();
        }
    }

    private void FindPathToSpot()
    {
        // Next(15) gives 0 to 14, so 10 to 24 Updates pass before the next repath.
        this.calcPathCounter = 10 + this.theEntity.GetRandom().Next(15);
        PathFinderThread.Instance.FindPath(this.theEntity, this.approachSpot, this.theEntity.GetApproachSpeed(), this);
    }

    public override void Reset()
    {
        if (this.aiDirectorMarker != null)
        {
            // Releases the reference taken in CanExecute.
            bool releaseSuccessful = this.aiDirectorMarker.Release();
            this.aiDirectorMarker = null;
        }

        this.theEntity.getNavigator().clearPathEntity();
        this.theEntity.SetLookPosition(Vector3.zero);
        this.IsPathing = true;
        this.followingInvestigatePos = false;
    }

    /// <summary>
    /// Only used by ToString. It is zero while following an investigate position, because the
    /// marker is null then.
    /// </summary>
    private Vector3 DestinationSpot
    {
        get
        {
            if (this.aiDirectorMarker != null)
            {
                return this.aiDirectorMarker.Position;
            }

            return Vector3.zero;
        }
    }

    public override string ToString()
    {
        return base.ToString() + ",Target:" + this.DestinationSpot;
    }
}
