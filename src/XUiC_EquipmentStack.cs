/// <summary>
/// One equipment slot of the character sheet (layout attribute slot="Headgear" ...): it shows what
/// the player wears there, refreshed when the equipment changes.
/// </summary>
public class XUiC_EquipmentStack : XUiC_SelectableEntry
{
	public EquipmentSlots EquipSlot = EquipmentSlots.None;

	public XUiC_ItemInfoWindow InfoWindow;

	public ItemStack ItemStack
	{
		get
		{
			return XUi.Instance.PlayerEquipment.GetItemInEquipmentSlot(EquipSlot);
		}
	}

	public ItemValue ItemValue
	{
		get
		{
			return ItemStack.itemValue;
		}
	}

	public override void Init()
	{
		base.Init();
		viewComponent.EventOnPress = true;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		InfoWindow = XUi.Instance.GetChildByType<XUiC_ItemInfoWindow>();
		XUiM_PlayerEquipment.HandleRefreshEquipment += onRefreshEquipment;
		RefreshBindings(true);
	}

	public override void OnClose()
	{
		base.OnClose();
		XUiM_PlayerEquipment.HandleRefreshEquipment -= onRefreshEquipment;
	}

	private void onRefreshEquipment()
	{
		RefreshBindings(false);
	}

	/// <summary>
	/// Takes off everything worn in this slot into the backpack.
	/// </summary>
	public void HandleMoveToPreferredLocation()
	{
		if (XUi.Instance.PlayerEquipment.UnequipOtherEquipmentLayers(EquipSlot, -1))
		{
			XUiM_PlayerEquipment.RefreshEquipment();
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

	public override bool ParseAttribute(string _name, string _value, XUiController _parent)
	{
		if (_name == "slot")
		{
			EquipSlot = (EquipmentSlots)System.Enum.Parse(typeof(EquipmentSlots), _value, true);
			return true;
		}
		return base.ParseAttribute(_name, _value, _parent);
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		return XUiC_ItemStack.StackBindingValue(ItemStack, ref _value, _binding.FieldName);
	}
}
