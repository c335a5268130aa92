/*
 * What one action of a held item keeps while it is held: the holder's inventory data and the
 * action's index on the item.
 */
public class ItemActionData
{
	public ItemInventoryData invData;

	public int indexInEntityOfAction;

	public float lastUseTime;

	public ItemActionData(ItemInventoryData _invData, int _indexInEntityOfAction)
	{
		this.invData = _invData;
		this.indexInEntityOfAction = _indexInEntityOfAction;
	}
}
