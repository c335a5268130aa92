/// <summary>
/// One entry of the creative list. A press takes a copy of it: straight into the inventory when
/// SimpleClick is on, else into the drag-and-drop hand, and shows it in the info window.
/// </summary>
public class XUiC_CreativeStack : XUiC_SelectableEntry
{
	private ItemStack itemStack = ItemStack.Empty.Clone();

	public bool SimpleClick;

	public XUiC_ItemInfoWindow InfoWindow;

	public ItemStack ItemStack
	{
		get
		{
			return itemStack;
		}
		set
		{
			itemStack = value;
			RefreshBindings(false);
		}
	}

	public override void Init()
	{
		base.Init();
		viewComponent.EventOnPress = true;
	}

	public void HandleMoveToPreferredLocation()
	{
		if (!itemStack.IsEmpty())
		{
			XUi.Instance.PlayerInventory.AddItem(itemStack.Clone(), true);
		}
	}

	protected override void OnPressed(OnPressEventArgs _e)
	{
		base.OnPressed(_e);
		if (itemStack.IsEmpty())
		{
			return;
		}
		if (SimpleClick)
		{
			HandleMoveToPreferredLocation();
			return;
		}
		XUiC_DragAndDropWindow.CurrentStack = itemStack.Clone();
		if (InfoWindow != null)
		{
			InfoWindow.SetItemInfo(this);
		}
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		return XUiC_ItemStack.StackBindingValue(itemStack, ref _value, _binding.FieldName);
	}
}
