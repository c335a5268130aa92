/// <summary>
/// Turns on whoever hurt the entity: its revenge target becomes its attack target.
/// </summary>
public class EAISetAsTargetIfHurt : EAITarget
{
	public EAISetAsTargetIfHurt() : base(64f, false)
	{
		this.MutexBits = 1;
	}

	public override bool CanExecute()
	{
		EntityAlive revenge = theEntity.GetRevengeTarget();
		return revenge != null && revenge != theEntity.GetAttackTarget() && check(revenge);
	}

	public override void Start()
	{
		base.Start();
		theEntity.SetAttackTarget(theEntity.GetRevengeTarget(), 1200);
	}
}
