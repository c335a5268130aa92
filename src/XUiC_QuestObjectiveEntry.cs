/// <summary>
/// One objective of a quest: its description and status text ("description", "status",
/// "complete", "hasobjective" bindings), read again every frame while shown. In the tracker the
/// rows show only objectives that are not done.
/// </summary>
public class XUiC_QuestObjectiveEntry : XUiController
{
	private BaseObjective objective;

	private bool isTracker;

	public BaseObjective Objective
	{
		get
		{
			return objective;
		}
		set
		{
			objective = value;
			RefreshBindings(true);
		}
	}

	public void SetIsTracker()
	{
		isTracker = true;
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		RefreshBindings(false);
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		switch (_binding.FieldName)
		{
		case "hasobjective":
			_value = (objective != null && !(isTracker && objective.Complete)).ToString();
			return true;
		case "description":
			_value = (objective == null) ? string.Empty : objective.Description;
			return true;
		case "status":
			_value = (objective == null) ? string.Empty : objective.StatusText;
			return true;
		case "complete":
			_value = (objective != null && objective.Complete).ToString();
			return true;
		default:
			return false;
		}
	}
}
