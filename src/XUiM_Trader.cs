/*
 * The trader the player is dealing with (null when none is open), the tile entity it sits in and
 * its window group, and the prices: buying costs the item's value, raised by 20% per markup step
 * of the slot; selling gives a fifth of the value.
 */
using UnityEngine;

public class XUiM_Trader : XUiModel
{
	public static TraderData Trader;

	public static TileEntity TraderTileEntity;

	public static XUiC_TraderWindowGroup TraderWindowGroup;

	public static int GetBuyPrice(ItemValue _itemValue, int _count, ItemClass _itemClass, int _slotIndex)
	{
		float price = value(_itemValue, _itemClass) * _count;
		if (_slotIndex >= 0)
		{
			price *= 1f + 0.2f * Trader.GetMarkupByIndex(_slotIndex);
		}
		return Mathf.CeilToInt(price);
	}

	public static int GetSellPrice(ItemValue _itemValue, int _count, ItemClass _itemClass)
	{
		return Mathf.FloorToInt(value(_itemValue, _itemClass) * _count * 0.2f);
	}

	/// <summary>
	/// The value of one item; blocks take it from their block.
	/// </summary>
	private static float value(ItemValue _itemValue, ItemClass _itemClass)
	{
		return _itemClass.IsBlock() ? Block.list[_itemValue.type].EconomicValue : _itemClass.EconomicValue;
	}
}
