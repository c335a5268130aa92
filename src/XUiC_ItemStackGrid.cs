/*
 * A grid of item slots that mirrors an inventory (the backend). SetStacks shows the backend's
 * stacks; when the player changes a slot, the grid hands all its stacks back through UpdateBackend.
 */
public class XUiC_ItemStackGrid : XUiController
{
	protected XUiC_ItemStack[] itemControllers;

	/// <summary>
	/// True while SetStacks fills the slots, so filling is not taken for the player's change.
	/// </summary>
	private bool settingStacks;

	protected virtual XUiC_ItemStack.StackLocationTypes StackLocation
	{
		get
		{
			return XUiC_ItemStack.StackLocationTypes.Backpack;
		}
	}

	public override void Init()
	{
		base.Init();
		itemControllers = GetChildrenByType<XUiC_ItemStack>();
		for (int i = 0; i < itemControllers.Length; i++)
		{
			itemControllers[i].SlotNumber = i;
			itemControllers[i].StackLocation = StackLocation;
			itemControllers[i].SlotChangedEvent += HandleSlotChangedEvent;
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		XUiC_ItemInfoWindow infoWindow = XUi.Instance.GetChildByType<XUiC_ItemInfoWindow>();
		for (int i = 0; i < itemControllers.Length; i++)
		{
			itemControllers[i].InfoWindow = infoWindow;
		}
	}

	/// <summary>
	/// The stacks the grid shows.
	/// </summary>
	public virtual ItemStack[] GetSlots()
	{
		ItemStack[] stacks = new ItemStack[itemControllers.Length];
		for (int i = 0; i < itemControllers.Length; i++)
		{
			stacks[i] = itemControllers[i].ItemStack;
		}
		return stacks;
	}

	public void SetStacks(ItemStack[] _stacks)
	{
		settingStacks = true;
		for (int i = 0; i < itemControllers.Length; i++)
		{
			itemControllers[i].ItemStack = (i < _stacks.Length) ? _stacks[i] : ItemStack.Empty.Clone();
		}
		settingStacks = false;
	}

	protected virtual void UpdateBackend(ItemStack[] _stacks)
	{
	}

	private void HandleSlotChangedEvent(int _slotNumber, ItemStack _stack)
	{
		if (settingStacks)
		{
			return;
		}
		ItemStack[] stacks = new ItemStack[itemControllers.Length];
		for (int i = 0; i < itemControllers.Length; i++)
		{
			stacks[i] = itemControllers[i].ItemStack;
		}
		UpdateBackend(stacks);
	}
}
