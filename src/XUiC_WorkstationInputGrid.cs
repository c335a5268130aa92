/// <summary>
/// The input slots of a workstation; recipes count their ingredients here.
/// </summary>
public class XUiC_WorkstationInputGrid : XUiC_ItemStackGrid
{
	public int GetItemCount(ItemValue _itemValue)
	{
		int count = 0;
		for (int i = 0; i < itemControllers.Length; i++)
		{
			if (itemControllers[i].ItemStack.itemValue.type == _itemValue.type)
			{
				count += itemControllers[i].ItemStack.count;
			}
		}
		return count;
	}
}
