/// <summary>
/// Opens the backpack window group next to the creative window if it is not already open, then
/// selects the creative tab in that group's window selector; OpenBackpackOnOpen returning true
/// marks this group as one that brings up the backpack.
/// </summary>
public class XUiC_CreativeWindowGroup : XUiController
{
	private XUiC_LootWindow lootWindow;

	private XUiV_Label lblCatSearchResults;

	private XUiC_WindowNonPagingHeader windowHeader;

	public override void Init()
	{
		base.Init();
	}

	public override bool OpenBackpackOnOpen()
	{
		return true;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		if (!GameManager.Instance.windowManager.IsWindowOpen("backpack"))
		{
			GameManager.Instance.windowManager.Open("backpack", false, false, true);
		}
		XUi.Instance.FindWindowGroupByName("backpack").GetChildByType<XUiC_WindowSelector>().SetSelected("creative");
	}

	public override void OnClose()
	{
		base.OnClose();
	}
}
