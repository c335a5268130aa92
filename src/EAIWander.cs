/*
 * Makes an idle creature walk to a random nearby point, or away from its last target position when
 * alert, and stops if stunned or the path ends.
 */
using UnityEngine;

public class EAIWander : EAIBase
{
    public EAIWander()
    {
        this.MutexBits = 1;
    }

    public override bool CanExecute()
    {
        // Stays off once the no-player-adjacent tick count reaches 111.
        if (theEntity.GetTicksNoPlayerAdjacent() >= 111) return false;
        if (theEntity.bodyDamage.CurrentStun != EnumEntityStunType.None) return false;
        // Passes on average one call in 100, so wandering starts rarely.
        if (theEntity.GetRandom().Next(100) != 0) return false;
        UnityEngine.Vector3 targetPos;
        int range = 10;
        if (theEntity.IsAlert)
        {
            // Alert creatures search twice as far, 20 instead of 10.
            range = range * 2;
            targetPos = RandomPositionGenerator.CalcAway(theEntity, range, range, theEntity.LastTargetPos);
        }
        else
        {
            targetPos = RandomPositionGenerator.Calc(theEntity, range, range);
        }
        if (targetPos.Equals(UnityEngine.Vector3.zero))
        {
            return false;
        }
        this.runToPos = targetPos;
        return true;
    }

    public override bool Continue()
    {
        return theEntity.bodyDamage.CurrentStun == EnumEntityStunType.None && !theEntity.getNavigator().noPathAndNotPlanningOne();
    }

    public override void Start()
    {
        Legacy.PathFinderThread.Instance.FindPath(theEntity, this.runToPos, theEntity.GetWanderSpeed(), this);
    }

    private UnityEngine.Vector3 runToPos;
}
