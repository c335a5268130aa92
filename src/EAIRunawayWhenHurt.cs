using UnityEngine;

/// <summary>
/// Flees from whoever hurt the entity, at panic speed, to a place away from it.
/// </summary>
public class EAIRunawayWhenHurt : EAIBase
{
	private Vector3 runToPos;

	public EAIRunawayWhenHurt()
	{
		this.MutexBits = 1;
	}

	public override bool CanExecute()
	{
		EntityAlive attacker = theEntity.GetRevengeTarget();
		if (attacker == null)
		{
			return false;
		}
		runToPos = RandomPositionGenerator.CalcAway(theEntity, 16, 7, attacker.GetPosition());
		return !runToPos.Equals(Vector3.zero);
	}

	public override bool Continue()
	{
		return !theEntity.getNavigator().noPathAndNotPlanningOne();
	}

	public override void Start()
	{
		Legacy.PathFinderThread.Instance.FindPath(theEntity, runToPos, theEntity.GetPanicSpeed(), this);
	}
}
