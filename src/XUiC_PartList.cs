/// <summary>
/// The parts, attachment and ammunition of the item shown in the info window, each in a slot of
/// its own (ids "part", "attachment", "ammo").
/// </summary>
public class XUiC_PartList : XUiController
{
	private XUiController[] partSlots;

	private XUiC_BasePartStack attachmentSlot;

	private XUiC_BasePartStack ammoSlot;

	private ItemStack mainItem;

	public override void Init()
	{
		base.Init();
		partSlots = GetChildrenById("part");
		attachmentSlot = (XUiC_BasePartStack)GetChildById("attachment");
		ammoSlot = (XUiC_BasePartStack)GetChildById("ammo");
	}

	public void SetMainItem(ItemStack _itemStack)
	{
		mainItem = _itemStack;
	}

	public void SetSlots(ItemValue[] _parts)
	{
		for (int i = 0; i < partSlots.Length; i++)
		{
			bool hasPart = i < _parts.Length && _parts[i] != null && !_parts[i].IsEmpty();
			((XUiC_BasePartStack)partSlots[i]).ItemStack = hasPart ? new ItemStack(_parts[i], 1) : ItemStack.Empty.Clone();
		}
	}

	public void SetAttachmentSlot(ItemValue _attachment)
	{
		attachmentSlot.ItemStack = _attachment.IsEmpty() ? ItemStack.Empty.Clone() : new ItemStack(_attachment, 1);
	}

	public void SetAmmoSlot(ItemValue _ammo, int _count)
	{
		ammoSlot.ItemStack = (_ammo.IsEmpty() || _count <= 0) ? ItemStack.Empty.Clone() : new ItemStack(_ammo, _count);
	}
}
