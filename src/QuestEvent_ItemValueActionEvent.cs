/// <summary>
/// Quest event callback that passes an ItemValue.
/// </summary>
public delegate void QuestEvent_ItemValueActionEvent(ItemValue itemValue);
