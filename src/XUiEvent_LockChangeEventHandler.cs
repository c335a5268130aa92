/// <summary>
/// Lock change that passes the lock type and the affected item stack control.
/// </summary>
public delegate void XUiEvent_LockChangeEventHandler(XUiC_ItemStack.LockTypes lockType, XUiC_ItemStack _uiItemStack);
