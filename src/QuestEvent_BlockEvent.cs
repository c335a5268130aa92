/// <summary>
/// Quest event callback that passes the name of the block involved.
/// </summary>
public delegate void QuestEvent_BlockEvent(string blockName);
