using System.Collections.Generic;

/// <summary>
/// A spawner class with its settings per day: a day uses the settings of the latest day at or
/// before it that has its own (day 0 being the default).
/// </summary>
public class EntitySpawnerClassForDay
{
	public string name;

	/// <summary>
	/// Used by the dynamic spawning around players rather than placed in the world.
	/// </summary>
	public bool bDynamicSpawner;

	private SortedList<int, EntitySpawnerClass> days = new SortedList<int, EntitySpawnerClass>();

	public void AddForDay(int _day, EntitySpawnerClass _class)
	{
		days[_day] = _class;
	}

	public EntitySpawnerClass Day(int _day)
	{
		EntitySpawnerClass result = null;
		foreach (KeyValuePair<int, EntitySpawnerClass> pair in days)
		{
			if (pair.Key > _day && result != null)
			{
				break;
			}
			result = pair.Value;
		}
		return result;
	}
}
