/// <summary>
/// The trader's window group: it lists the open trader's stock in the trader item list.
/// </summary>
public class XUiC_TraderWindowGroup : XUiController
{
	private XUiC_TraderItemList itemList;

	public override void Init()
	{
		base.Init();
		itemList = GetChildByType<XUiC_TraderItemList>();
	}

	public override void OnOpen()
	{
		XUiM_Trader.TraderWindowGroup = this;
		base.OnOpen();
		RefreshTraderItems();
	}

	// Closing lets others open the trader's tile entity again.
	public override void OnClose()
	{
		base.OnClose();
		TileEntity te = XUiM_Trader.TraderTileEntity;
		GameManager.Instance.TEUnlockServer(te.GetClrIdx(), te.ToWorldPos(), te.entityId);
		XUiM_Trader.Trader = null;
		XUiM_Trader.TraderTileEntity = null;
	}

	public void RefreshTraderItems()
	{
		System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();
		for (int i = 0; i < XUiM_Trader.Trader.PrimaryInventory.Count; i++)
		{
			indices.Add(i);
		}
		itemList.SetItems(XUiM_Trader.Trader.PrimaryInventory.ToArray(), indices);
	}
}
