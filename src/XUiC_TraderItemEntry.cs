/// <summary>
/// One stock slot of a trader: the stack it offers, its index in the trader's stock and its buy
/// price (binding "price").
/// </summary>
public class XUiC_TraderItemEntry : XUiC_SelectableEntry
{
	private ItemStack item;

	public int SlotIndex;

	public XUiC_ItemInfoWindow InfoWindow;

	public ItemStack Item
	{
		get
		{
			return item;
		}
		set
		{
			item = value;
			RefreshBindings(false);
		}
	}

	protected override void SelectedChanged(bool _isSelected)
	{
		RefreshBindings(false);
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		switch (_binding.FieldName)
		{
		case "price":
			_value = (item == null || item.IsEmpty()) ? string.Empty : XUiM_Trader.GetBuyPrice(item.itemValue, item.count, ItemClass.GetForId(item.itemValue.type), SlotIndex).ToString();
			return true;
		case "selected":
			_value = Selected.ToString();
			return true;
		default:
			return XUiC_ItemStack.StackBindingValue(item, ref _value, _binding.FieldName);
		}
	}
}
