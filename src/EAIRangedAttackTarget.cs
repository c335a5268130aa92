using UnityEngine;

/// <summary>
/// Uses the held item's second (ranged) action on the attack target while it is seen at a range
/// of 4 up to par1 (default 16), once every par2 seconds (default 3).
/// </summary>
public class EAIRangedAttackTarget : EAIBase
{
	private float maxRange = 16f;

	private int cooldownTicks = 60;

	private int cooldown;

	public EAIRangedAttackTarget()
	{
		this.MutexBits = 3;
	}

	public override void SetPar1(string _range)
	{
		maxRange = Utils.ParseFloat(_range);
	}

	public override void SetPar2(string _seconds)
	{
		cooldownTicks = (int)(Utils.ParseFloat(_seconds) * 20f);
	}

	public override bool CanExecute()
	{
		EntityAlive target = theEntity.GetAttackTarget();
		if (target == null || !target.IsAlive() || theEntity.bodyDamage.CurrentStun != EnumEntityStunType.None)
		{
			return false;
		}
		float distanceSq = theEntity.GetDistanceSq(target);
		return distanceSq >= 16f && distanceSq <= maxRange * maxRange && theEntity.CanSee(target);
	}

	public override void Start()
	{
		theEntity.getNavigator().clearPathEntity();
	}

	public override void Reset()
	{
		theEntity.SetLookPosition(Vector3.zero);
	}

	public override void Update()
	{
		EntityAlive target = theEntity.GetAttackTarget();
		theEntity.RotateTo(target, 30f, 30f);
		theEntity.SetLookPosition(target.getHeadPosition());
		if (--cooldown <= 0 && theEntity.Use(false))
		{
			theEntity.Use(true);
			cooldown = cooldownTicks;
		}
	}
}
