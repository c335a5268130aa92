/*
 * A condition of a quest (holding or wearing an item, having a buff, a player level). ID and Value
 * come from the quest's definition; SetupRequirement builds the description.
 */
public abstract class BaseRequirement
{
	public string ID;

	public string Value;

	public string Description;

	public Quest OwnerQuest;

	public virtual void SetupRequirement()
	{
	}

	public abstract bool CheckRequirement();

	public abstract BaseRequirement Clone();
}
