/// <summary>
/// The slots of the loot container that is open; changes go straight into the container.
/// </summary>
public class XUiC_LootContainer : XUiC_ItemStackGrid
{
	private TileEntityLootContainer te;

	protected override XUiC_ItemStack.StackLocationTypes StackLocation
	{
		get
		{
			return XUiC_ItemStack.StackLocationTypes.LootContainer;
		}
	}

	public void SetSlots(TileEntityLootContainer _te, ItemStack[] _stacks)
	{
		te = _te;
		XUiM_LootContainer.LootContainer = _te;
		SetStacks(_stacks);
	}

	protected override void UpdateBackend(ItemStack[] _stacks)
	{
		for (int i = 0; i < _stacks.Length && i < te.items.Length; i++)
		{
			te.UpdateSlot(i, _stacks[i]);
		}
	}
}
