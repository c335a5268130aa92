/// <summary>
/// A walking zombie. Its eye height can be lowered while it hits low doors, and it dies of age
/// three days after it came (unless it is fighting then).
/// </summary>
public class EntityZombie : EntityEnemy
{
	private const ulong cLifeTime = 3 * 24000UL;

	/// <summary>
	/// Scales the eye height; 1 normally.
	/// </summary>
	public float eyeHeightHackMod = 1f;

	/// <summary>
	/// World time at which the zombie dies of age.
	/// </summary>
	public ulong timeToDie = ulong.MaxValue;

	protected override void Awake()
	{
		base.Awake();
		entityType = EntityType.Zombie;
	}

	public override void PostInit()
	{
		base.PostInit();
		timeToDie = world.worldTime + cLifeTime;
	}

	public override float GetEyeHeight()
	{
		return base.GetEyeHeight() * eyeHeightHackMod;
	}

	public override void OnUpdateLive()
	{
		base.OnUpdateLive();
		if (!isEntityRemote && !IsDead() && world.worldTime > timeToDie && GetAttackTarget() == null)
		{
			Kill(DamageResponse.New(true));
		}
	}
}
