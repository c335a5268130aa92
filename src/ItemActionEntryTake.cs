/// <summary>
/// Provides the logic for taking an item from a stack.
/// </summary>
public class ItemActionEntryTake : BaseItemActionEntry
{
	/// <summary>
	/// Passes its labels and icons to the base entry; the constructor adds no state of its own.
	/// </summary>
	public ItemActionEntryTake(XUiController controller) : base(controller, A.IT.CC(223762), A.IT.CC(199852), A.IT.CC(222301), A.IT.CC(222354))
	{
	}

	// Process events when the controller is activated.
	public override void OnActivated()
	{
		// Each supported stack controller type moves its item to its own preferred location; any
		// other controller type makes the entry do nothing.
		if (base.ItemController is XUiC_ItemStack)
		{
			XUiC_ItemStack xuiC_ItemStack = (XUiC_ItemStack)base.ItemController;
			xuiC_ItemStack.HandleMoveToPreferredLocation();
		}
		else if (base.ItemController is XUiC_EquipmentStack)
		{
			XUiC_EquipmentStack xuiC_EquipmentStack = (XUiC_EquipmentStack)base.ItemController;
			xuiC_EquipmentStack.HandleMoveToPreferredLocation();
		}
		else if (base.ItemController is XUiC_CreativeStack)
		{
			XUiC_CreativeStack xuiC_CreativeStack = (XUiC_CreativeStack)base.ItemController;
			xuiC_CreativeStack.HandleMoveToPreferredLocation();
		}
		else if (base.ItemController is XUiC_BasePartStack)
		{
			XUiC_BasePartStack xuiC_BasePartStack = (XUiC_BasePartStack)base.ItemController;
			xuiC_BasePartStack.HandleMoveToPreferredLocation();
		}
	}
}
