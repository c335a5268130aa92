/// <summary>
/// Parameterless notice that a loot container tile entity was destroyed.
/// </summary>
public delegate void XUiEvent_TileEntityLootContainerDestroyed();
