/// <summary>
/// Parameterless notice that an objective's value changed.
/// </summary>
public delegate void ObjectiveValueChanged();
