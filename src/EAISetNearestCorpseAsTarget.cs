using System;
using System.Collections.Generic;

/// <summary>
/// Now and then takes the nearest dead body of the classes in par1 that the entity sees as its
/// target, so that EAIApproachAndAttackTarget goes to eat it.
/// </summary>
public class EAISetNearestCorpseAsTarget : EAITarget
{
	private List<Type> targetClasses = new List<Type>();

	private EntityAlive targetEntity;

	public EAISetNearestCorpseAsTarget() : base(16f, true)
	{
		this.MutexBits = 1;
	}

	public override void SetPar1(string _classNames)
	{
		targetClasses = parseClasses(_classNames);
	}

	public override bool CanExecute()
	{
		if (theEntity.GetAttackTarget() != null || theEntity.GetRandom().Next(20) != 0)
		{
			return false;
		}
		targetEntity = findNearest(targetClasses, maxXZDistance, e => e.IsDead() && !e.IsMarkedForUnload() && theEntity.CanSee(e));
		return targetEntity != null;
	}

	public override bool Continue()
	{
		EntityAlive target = theEntity.GetAttackTarget();
		return target != null && target.IsDead() && !target.IsMarkedForUnload() && theEntity.GetDistanceSq(target) <= maxXZDistance * maxXZDistance;
	}

	public override void Start()
	{
		base.Start();
		theEntity.SetAttackTarget(targetEntity, 1200);
	}
}
