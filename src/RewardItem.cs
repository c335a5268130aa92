/*
 * Reward that puts the item named by ID into the player's inventory, reading Value as either a
 * count or a quality.
 */
using System;
using UnityEngine;

public class RewardItem : BaseReward
{
	public RewardItem()
	{
	}

	public override void SetupReward()
	{
		Description = ItemClass.GetItemClass(ID).Name;
		ValueText = Value;
		Icon = "star";
		IconAtlas = "ui_game_symbol_atlas";
	}

	public override void GiveReward()
	{
		ItemValue item = ItemClass.GetItem(ID);
		ItemValue itemValue = new ItemValue(ItemClass.GetItem(ID).type, true);
		// Value is read as one number or a "min-max" range. For items with quality it sets the
		// quality and the stack holds one item: "3" gives quality 3, and "2-5" gives a quality
		// range of 2 to 5. For other items it sets the count: "3" gives three, and "2-5" gives
		// Random.Range(2, 5), which excludes 5, so 2 to 4. An empty Value gives one default item.
		int count = 1;
		if (Value != null && Value != string.Empty)
		{
			if (int.TryParse(Value, out count))
			{
				if (itemValue.HasQuality)
				{
					itemValue = new ItemValue(item.type, count, count, true);
					count = 1;
				}
				else
				{
					itemValue = new ItemValue(item.type, true);
				}
			}
			else if (Value.Contains("-"))
			{
				string[] range = Value.Split(new char[] { '-' });
				int min = Convert.ToInt32(range[0]);
				int max = Convert.ToInt32(range[1]);
				if (itemValue.HasQuality)
				{
					itemValue = new ItemValue(item.type, min, max, true);
					count = 1;
				}
				else
				{
					itemValue = new ItemValue(item.type, true);
					count = UnityEngine.Random.Range(min, max);
				}
			}
		}
		bool added = XUi.Instance.PlayerInventory.AddItem(new ItemStack(itemValue, count), true);
	}

	public override BaseReward Clone()
	{
		RewardItem rewardItem = new RewardItem();
		CopyValues(rewardItem);
		return rewardItem;
	}
}
