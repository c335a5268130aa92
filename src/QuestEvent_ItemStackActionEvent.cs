/// <summary>
/// Quest event callback that passes the ItemStack an item action concerns.
/// </summary>
public delegate void QuestEvent_ItemStackActionEvent(ItemStack stack);
