/// <summary>
/// The part slots of the assemble window: one slot per part of the item being assembled.
/// </summary>
public class XUiC_ItemPartStackGrid : XUiController
{
	private XUiC_BasePartStack[] slots;

	public ItemStack CurrentItem;

	public XUiC_AssembleWindow AssembleWindow;

	public override void Init()
	{
		base.Init();
		slots = GetChildrenByType<XUiC_BasePartStack>();
	}

	public void SetParts(ItemValue[] _parts)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			bool hasPart = _parts != null && i < _parts.Length && _parts[i] != null && !_parts[i].IsEmpty();
			slots[i].ItemStack = hasPart ? new ItemStack(_parts[i], 1) : ItemStack.Empty.Clone();
		}
	}
}
