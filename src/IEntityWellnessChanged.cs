/// <summary>
/// Notified when an entity's wellness changes, along with the amount of the change.
/// </summary>
public interface IEntityWellnessChanged
{
	void EntityWellnessChanged(EntityAlive entity, float amount);
}
