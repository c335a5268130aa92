/// <summary>
/// Shows one page of the creative list in its entries; Length is the number of entries, the page
/// size.
/// </summary>
public class XUiC_CreativeStackGrid : XUiController
{
	private XUiC_CreativeStack[] entries;

	private ItemStack[] stacks = new ItemStack[0];

	private int page;

	public int Length
	{
		get
		{
			return entries.Length;
		}
	}

	public int Page
	{
		get
		{
			return page;
		}
		set
		{
			page = value;
			showPage();
		}
	}

	public override void Init()
	{
		base.Init();
		entries = GetChildrenByType<XUiC_CreativeStack>();
	}

	public override void OnOpen()
	{
		base.OnOpen();
		XUiC_ItemInfoWindow infoWindow = XUi.Instance.GetChildByType<XUiC_ItemInfoWindow>();
		for (int i = 0; i < entries.Length; i++)
		{
			entries[i].InfoWindow = infoWindow;
		}
	}

	public void SetSlots(ItemStack[] _stacks)
	{
		stacks = _stacks;
		showPage();
	}

	private void showPage()
	{
		for (int i = 0; i < entries.Length; i++)
		{
			int index = i + page * entries.Length;
			entries[i].ItemStack = (index < stacks.Length) ? stacks[index] : ItemStack.Empty.Clone();
		}
	}
}
