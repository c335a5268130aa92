/*
 * Restocks a trader's shop when it is opened, at most once per reset interval. It works out how
 * many stacks to remove and how many to roll, pulling the stock count back between the minimum and
 * maximum and adding a random swap count to both. It then removes random stacks, merges rolled
 * stackable items into existing stacks, and rebuilds the tier reward groups.
 */
using System;
using UnityEngine;

public class TraderManager
{
	private WorldBase world;

	public TraderManager(WorldBase _world)
	{
		this.world = _world;
	}

	public void TraderInventoryRequested(TraderData trader, int _entityIdThatOpenedIt)
	{
		TraderInfo dataTraderInfo = TraderInfo.traderInfoList[trader.TraderID];
		if (dataTraderInfo == null)
		{
			return;
		}
		if (dataTraderInfo.ResetInterval < 1)
		{
			return;
		}
		// A stored update time ahead of the world clock is reset to 1, so the elapsed time below
		// counts from the start.
		if (this.world.GetWorldTime() < trader.lastInventoryUpdate)
		{
			trader.lastInventoryUpdate = 1UL;
		}
		int num = (int)(this.world.GetWorldTime() - trader.lastInventoryUpdate);
		// A stored time of 0 means never restocked, so the interval check is skipped.
		if (num < dataTraderInfo.ResetIntervalInTicks && trader.lastInventoryUpdate > 0UL)
		{
			return;
		}
		ulong resetIntervalInTicks = (ulong)((long)dataTraderInfo.ResetIntervalInTicks);
		// Snaps to the start of the current interval plus 1, which keeps the value above 0; with
		// an interval of 24000 and a time of 50000 this gives 48001.
		trader.lastInventoryUpdate = this.world.GetWorldTime() / resetIntervalInTicks * resetIntervalInTicks + 1UL;
		int num2 = UnityEngine.Random.Range(dataTraderInfo.MinItemsSwapped, dataTraderInfo.MaxItemsSwapped);
		int num3 = 0;
		int num4 = 0;
		int count = trader.PrimaryInventory.Count;
		if (count < dataTraderInfo.MinInventory)
		{
			// Below the minimum, the deficit plus a random extra is rolled, and the deficit uses
			// up part of the swap count.
			int num5 = UnityEngine.Random.Range(0, dataTraderInfo.MaxInventory - dataTraderInfo.MinInventory);
			int num6 = dataTraderInfo.MinInventory - count;
			num3 += num6 + num5;
			num2 -= num6;
			num2 = Math.Max(num2, 0);
		}
		else if (count > dataTraderInfo.MaxInventory)
		{
			int num7 = UnityEngine.Random.Range(0, dataTraderInfo.MaxInventory - dataTraderInfo.MinInventory);
			int num8 = count - dataTraderInfo.MaxInventory;
			num4 += num8 + num7;
		}
		else
		{
			int num9 = UnityEngine.Random.Range(dataTraderInfo.MinInventory, dataTraderInfo.MaxInventory);
			if (num9 < count)
			{
				num4 += count - num9;
			}
			else if (num9 > count)
			{
				num3 += num9 - count;
			}
		}
		num4 += num2;
		num3 += num2;
		for (int i = 0; i < num4; i++)
		{
			if (trader.PrimaryInventory.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, trader.PrimaryInventory.Count);
				trader.PrimaryInventory.RemoveAt(index);
			}
		}
		if (num3 > 0)
		{
			ItemStack[] array = dataTraderInfo.Spawn(num3, 1f, 0f);
			for (int j = 0; j < array.Length; j++)
			{
				ItemStack itemStack = array[j];
				ItemClass forId = ItemClass.GetForId(itemStack.itemValue.type);
				// Items without quality top up partial stacks of the same type to Stacknumber; a
				// fully absorbed roll becomes empty and is not added.
				if (!forId.HasQuality)
				{
					for (int k = 0; k < trader.PrimaryInventory.Count; k++)
					{
						ItemStack itemStack2 = trader.PrimaryInventory[k];
						if (itemStack2.itemValue.type == itemStack.itemValue.type && itemStack2.count < forId.Stacknumber.Value)
						{
							int num10 = forId.Stacknumber.Value - itemStack2.count;
							int num11 = Math.Min(num10, itemStack.count);
							itemStack2.count += num11;
							itemStack.count -= num11;
							if (itemStack.count == 0)
							{
								array[j] = ItemStack.Empty.Clone();
							}
						}
					}
				}
				if (!array[j].IsEmpty())
				{
					trader.PrimaryInventory.Add(array[j]);
				}
			}
		}
		trader.TierItemGroups.Clear();
		for (int l = 0; l < dataTraderInfo.TierItemGroups.Count; l++)
		{
			ItemStack[] item = dataTraderInfo.SpawnTierGroup(l, num3);
			trader.TierItemGroups.Add(item);
		}
	}
}
