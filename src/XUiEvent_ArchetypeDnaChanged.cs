/// <summary>
/// Parameterless UI event for a change in archetype DNA.
/// </summary>
public delegate void XUiEvent_ArchetypeDnaChanged();
