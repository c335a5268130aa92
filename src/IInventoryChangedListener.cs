/// <summary>
/// Notified with the inventory that changed.
/// </summary>
public interface IInventoryChangedListener
{
	void OnInventoryChanged(Inventory _inventory);
}
