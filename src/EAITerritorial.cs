/*
 * Sends a creature back toward home when it has strayed outside its home range.
 */
using UnityEngine;

public class EAITerritorial : EAIBase
{
    public EAITerritorial()
    {
        MutexBits = 0x1;
    }
    public override void SetPar1(string _iRange)
    {
    }
    public override bool CanExecute()
    {
        if (theEntity.isWithinHomeDistanceCurrentPosition())
        {
            return false;
        }
        ChunkCoordinates homePosition = theEntity.getHomePosition();
        // Picks a point toward home within the maximum home distance; a zero vector means none was
        // found.
        UnityEngine.Vector3 vector = RandomPositionGenerator.CalcTowards(theEntity, (float)theEntity.getMaximumHomeDistance(), 7, homePosition.position.ToVector3());
        if (vector.Equals(UnityEngine.Vector3.zero))
        {
            return false;
        }
        this.runToPos = vector;
        return true;
    }
    public override bool Continue()
    {
        // Runs while the navigator still has a path or is planning one.
        return !theEntity.getNavigator().noPathAndNotPlanningOne();
    }
    public override void Start()
    {
        Legacy.PathFinderThread.Instance.FindPath(theEntity, this.runToPos, theEntity.GetWanderSpeed(), this);
    }

    private UnityEngine.Vector3 runToPos;
}
