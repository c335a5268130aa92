/*
 * One thing a quest asks for. An objective hooks itself to the quest events (or to the per-frame
 * update of QuestEventManager) while its quest runs, counts its progress in CurrentValue and tells
 * its quest through ValueChanged; the quest is done when every objective that is not optional is
 * complete. ID and Value come from the quest's definition.
 */
public abstract class BaseObjective
{
	public string ID;

	public string Value;

	public bool Optional;

	public string Description = string.Empty;

	public Quest OwnerQuest;

	public int CurrentValue;

	private bool complete;

	public event ObjectiveValueChanged ValueChanged;

	public bool Complete
	{
		get
		{
			return complete;
		}
		set
		{
			complete = value;
			onValueChanged();
		}
	}

	public virtual string StatusText
	{
		get
		{
			return Complete ? Localization.Get("completed", Localization.QuestPrefix) : string.Empty;
		}
	}

	public virtual void SetupObjective()
	{
	}

	public virtual void AddHooks()
	{
	}

	public virtual void RemoveHooks()
	{
	}

	// Called every frame by QuestEventManager while the objective is registered there.
	public virtual void Update(float _updateTime)
	{
	}

	public abstract BaseObjective Clone();

	protected void CopyValues(BaseObjective _objective)
	{
		_objective.ID = ID;
		_objective.Value = Value;
		_objective.Optional = Optional;
	}

	/// <summary>
	/// Progress only counts while the quest runs and its requirements are met.
	/// </summary>
	protected bool CanProgress
	{
		get
		{
			return !Complete && OwnerQuest != null && OwnerQuest.Active && OwnerQuest.CheckRequirements();
		}
	}

	protected void onValueChanged()
	{
		if (ValueChanged != null)
		{
			ValueChanged();
		}
	}
}
