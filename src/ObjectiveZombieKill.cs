/*
 * Kill Value zombies (1 by default) of the class named by ID, or of any class when ID is empty.
 * Kills arrive through the ZombieKill quest event.
 */
public class ObjectiveZombieKill : BaseObjective
{
	private int count
	{
		get
		{
			return string.IsNullOrEmpty(Value) ? 1 : int.Parse(Value);
		}
	}

	public override void SetupObjective()
	{
		Description = string.Format("{0} {1}", Localization.Get("ObjectiveZombieKill_keyword", Localization.QuestPrefix), string.IsNullOrEmpty(ID) ? "*" : ID);
	}

	public override string StatusText
	{
		get
		{
			return string.Format("{0}/{1}", CurrentValue, count);
		}
	}

	public override void AddHooks()
	{
		QuestEventManager.Current.ZombieKill += onZombieKilled;
	}

	public override void RemoveHooks()
	{
		QuestEventManager.Current.ZombieKill -= onZombieKilled;
	}

	private void onZombieKilled(string _name)
	{
		if (!CanProgress || (!string.IsNullOrEmpty(ID) && !string.Equals(ID, _name, System.StringComparison.OrdinalIgnoreCase)))
		{
			return;
		}
		CurrentValue++;
		if (CurrentValue >= count)
		{
			RemoveHooks();
			Complete = true;
		}
		else
		{
			onValueChanged();
		}
	}

	public override BaseObjective Clone()
	{
		ObjectiveZombieKill objective = new ObjectiveZombieKill();
		CopyValues(objective);
		return objective;
	}
}
