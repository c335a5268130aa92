/// <summary>
/// Passes an equipment slot together with the ItemStack set into it.
/// </summary>
public delegate void XUiEvent_EquipmentSlotSetOutsideSlots(EquipmentSlots slot, ItemStack stack);
