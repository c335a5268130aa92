/*
 * The stock of one trader: what it sells (restocked by TraderManager from its TraderInfo), the
 * items of its tier groups, when it was last restocked and the price markups of its slots.
 */
using System.Collections.Generic;

public class TraderData
{
	public int TraderID;

	// World time of the last restock plus one; 0 when never restocked.
	public ulong lastInventoryUpdate;

	public List<ItemStack> PrimaryInventory = new List<ItemStack>();

	public List<ItemStack[]> TierItemGroups = new List<ItemStack[]>();

	// Price markups of the slots, set by the owner of a player-run shop.
	private List<int> markups = new List<int>();

	public TraderData(int _traderId)
	{
		TraderID = _traderId;
	}

	/// <summary>
	/// The definition of this trader's kind.
	/// </summary>
	public TraderInfo TraderInfo
	{
		get { return TraderInfo.traderInfoList[TraderID]; }
	}

	/// <summary>
	/// How many 20% steps the price of the item in that slot is marked up by its owner.
	/// </summary>
	public int GetMarkupByIndex(int _index)
	{
		return (_index < markups.Count) ? markups[_index] : 0;
	}

	public void ResetMarkup(int _index)
	{
		if (_index < markups.Count)
		{
			markups[_index] = 0;
		}
	}
}
