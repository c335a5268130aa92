/// <summary>
/// An animal of the wild; what it does comes from its AI tasks.
/// </summary>
public class EntityAnimal : EntityAlive
{
	protected override void Awake()
	{
		base.Awake();
		entityType = EntityType.Animal;
	}
}
