/// <summary>
/// Quest event callback that passes the name of the NPC that was killed.
/// </summary>
public delegate void QuestEvent_NPCKilled(string name);
