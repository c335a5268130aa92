/// <summary>
/// Notified when an item stack is added to or removed from a slot index of an inventory grid.
/// </summary>
public interface IInvGridChangedListener
{
	void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack);

	void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack);
}
