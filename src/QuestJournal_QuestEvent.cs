/// <summary>
/// Quest journal callback that passes the Quest the event concerns.
/// </summary>
public delegate void QuestJournal_QuestEvent(Quest q);
