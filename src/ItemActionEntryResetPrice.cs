/*
 * Lets the owner of a vending machine reset the price markup on a slot. The constructor decides
 * isUserAllowed once from the trader that is open. OnActivated resets the selected slot's markup,
 * refreshes the info window and the trader's item list, and plays a sound.
 */
using UnityEngine;

/// <summary>
/// Resets the markup/sell prices on vending machines.
/// </summary>
public class ItemActionEntryResetPrice : BaseItemActionEntry
{
	private bool isUserAllowed;

	public ItemActionEntryResetPrice(XUiController controller) : base(controller, A.IT.CC(224099), A.IT.CC(223723), string.Empty, A.IT.CC(222354))
	{
		string playerId = GamePrefs.GetString(EnumGamePrefs.PlayerId);
		if (XUiM_Trader.TraderTileEntity is TileEntityVendingMachine)
		{
			// True only for a vending machine whose trader is player-owned or rentable and that
			// allows the local player's id; any other trader tile leaves it false.
			this.isUserAllowed = (XUiM_Trader.Trader.TraderInfo.PlayerOwned || XUiM_Trader.Trader.TraderInfo.Rentable) && (XUiM_Trader.TraderTileEntity as TileEntityVendingMachine).IsUserAllowed(playerId);
		}
		else
		{
			this.isUserAllowed = false;
		}
	}

	// Process events when the controller is activated.
	public override void OnActivated()
	{
		XUiC_TraderItemEntry xuiC_TraderItemEntry = (XUiC_TraderItemEntry)base.ItemController;
		XUiM_Trader.Trader.ResetMarkup(xuiC_TraderItemEntry.SlotIndex);
		xuiC_TraderItemEntry.InfoWindow.RefreshBindings(false);
		XUiM_Trader.TraderWindowGroup.RefreshTraderItems();
		Audio.Manager.PlayInsidePlayerHead(A.IT.CC(223338));
	}
}
