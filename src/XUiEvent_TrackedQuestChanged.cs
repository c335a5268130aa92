/// <summary>
/// Parameterless UI notice that the tracked quest changed.
/// </summary>
public delegate void XUiEvent_TrackedQuestChanged();
