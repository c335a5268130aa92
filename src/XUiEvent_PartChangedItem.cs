/// <summary>
/// Part change that passes the ItemValue and the number of its slot.
/// </summary>
public delegate void XUiEvent_PartChangedItem(ItemValue itemValue, int slotNum);
