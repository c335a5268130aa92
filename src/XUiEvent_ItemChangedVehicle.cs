/// <summary>
/// Vehicle item change that passes the ItemStack and the name of the slot.
/// </summary>
public delegate void XUiEvent_ItemChangedVehicle(ItemStack _itemStack, string slotName);
