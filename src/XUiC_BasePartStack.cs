/// <summary>
/// A slot showing one part, attachment or the ammunition of an item; a press shows it in the info
/// window.
/// </summary>
public class XUiC_BasePartStack : XUiC_SelectableEntry
{
	private ItemStack itemStack = ItemStack.Empty.Clone();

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

	/// <summary>
	/// Moves the part into the player's inventory.
	/// </summary>
	public void HandleMoveToPreferredLocation()
	{
		if (!itemStack.IsEmpty() && XUi.Instance.PlayerInventory.AddItem(itemStack, true))
		{
			ItemStack = ItemStack.Empty.Clone();
		}
	}

	protected override void OnPressed(OnPressEventArgs _e)
	{
		base.OnPressed(_e);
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
