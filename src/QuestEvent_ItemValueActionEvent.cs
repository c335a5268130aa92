/// <summary>
/// Quest event callback that passes an ItemValue through a parameter named stack.
/// </summary>
public delegate void QuestEvent_ItemValueActionEvent(ItemValue stack);
