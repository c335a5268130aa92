/// <summary>
/// Tool lock change that passes the slot number, the stack and the locked flag.
/// </summary>
public delegate void XUiEvent_ToolLockChangeEventHandler(int slotNumber, ItemStack stack, bool locked);
