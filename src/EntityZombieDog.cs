/// <summary>
/// A zombie dog: an enemy of the zombie kind on four legs.
/// </summary>
public class EntityZombieDog : EntityEnemy
{
	protected override void Awake()
	{
		base.Awake();
		entityType = EntityType.Zombie;
	}
}
