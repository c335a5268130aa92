using System;
using System.Collections.Generic;

/// <summary>
/// Takes the nearest living entity of the classes in par1 (e.g. "EntityPlayer") that the entity
/// sees within its seeing distance as its attack target.
/// </summary>
public class EAISetNearestEntityAsTarget : EAITarget
{
	private List<Type> targetClasses = new List<Type>();

	private EntityAlive targetEntity;

	public EAISetNearestEntityAsTarget() : base(32f, true)
	{
		this.MutexBits = 1;
	}

	public override void SetEntity(EntityAlive _theEntity)
	{
		base.SetEntity(_theEntity);
		maxXZDistance = _theEntity.GetSeeDistance();
	}

	public override void SetPar1(string _classNames)
	{
		targetClasses = parseClasses(_classNames);
	}

	public override bool CanExecute()
	{
		if (theEntity.GetAttackTarget() != null)
		{
			return false;
		}
		targetEntity = findNearest(targetClasses, maxXZDistance, e => e is EntityPlayer ? check((EntityPlayer)e) : check(e));
		return targetEntity != null;
	}

	public override void Start()
	{
		base.Start();
		theEntity.SetAttackTarget(targetEntity, 1200);
	}
}
