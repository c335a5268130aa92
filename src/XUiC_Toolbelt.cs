/// <summary>
/// The toolbelt's slots: the first slots of the player's inventory.
/// </summary>
public class XUiC_Toolbelt : XUiC_ItemStackGrid
{
	protected override XUiC_ItemStack.StackLocationTypes StackLocation
	{
		get
		{
			return XUiC_ItemStack.StackLocationTypes.ToolBelt;
		}
	}

	public override ItemStack[] GetSlots()
	{
		// Reads the inventory, not the slot controllers, so the grid can refill from it.
		return XUi.Instance.PlayerInventory.GetToolbeltItemStacks(itemControllers.Length);
	}

	protected override void UpdateBackend(ItemStack[] _stacks)
	{
		XUi.Instance.PlayerInventory.SetToolbeltItemStacks(_stacks);
	}

	private void onToolbeltItemsChanged()
	{
		// SetStacks suppresses slot events, so this refill is not sent back through UpdateBackend.
		SetStacks(GetSlots());
	}

	public override void OnOpen()
	{
		base.OnOpen();
		SetStacks(GetSlots());
		XUi.Instance.PlayerInventory.OnToolbeltItemsChanged += onToolbeltItemsChanged;
	}

	public override void OnClose()
	{
		base.OnClose();
		// Without this unsubscribe, a closed toolbelt would keep refilling on inventory changes.
		XUi.Instance.PlayerInventory.OnToolbeltItemsChanged -= onToolbeltItemsChanged;
	}
}
