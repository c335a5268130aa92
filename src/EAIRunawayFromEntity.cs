using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flees at panic speed from the nearest seen entity of the classes in par1 that comes within the
/// distance in par2 (default 10).
/// </summary>
public class EAIRunawayFromEntity : EAIBase
{
	private List<Type> fleeFrom = new List<Type>();

	private float distance = 10f;

	private Vector3 runToPos;

	public EAIRunawayFromEntity()
	{
		this.MutexBits = 1;
	}

	public override void SetPar1(string _classNames)
	{
		fleeFrom = parseClasses(_classNames);
	}

	public override void SetPar2(string _distance)
	{
		distance = Utils.ParseFloat(_distance);
	}

	public override bool CanExecute()
	{
		EntityAlive danger = findNearest(fleeFrom, distance, e => e.IsAlive() && theEntity.CanSee(e));
		if (danger == null)
		{
			return false;
		}
		runToPos = RandomPositionGenerator.CalcAway(theEntity, 16, 7, danger.GetPosition());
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
