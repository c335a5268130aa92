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
		int ticksSinceUpdate = (int)(this.world.GetWorldTime() - trader.lastInventoryUpdate);
		// A stored time of 0 means never restocked, so the interval check is skipped.
		if (ticksSinceUpdate < dataTraderInfo.ResetIntervalInTicks && trader.lastInventoryUpdate > 0UL)
		{
			return;
		}
		ulong resetIntervalInTicks = (ulong)((long)dataTraderInfo.ResetIntervalInTicks);
		// Snaps to the start of the current interval plus 1, which keeps the value above 0; with
		// an interval of 24000 and a time of 50000 this gives 48001.
		trader.lastInventoryUpdate = this.world.GetWorldTime() / resetIntervalInTicks * resetIntervalInTicks + 1UL;
		int swapCount = UnityEngine.Random.Range(dataTraderInfo.MinItemsSwapped, dataTraderInfo.MaxItemsSwapped);
		int stacksToAdd = 0;
		int stacksToRemove = 0;
		int count = trader.PrimaryInventory.Count;
		if (count < dataTraderInfo.MinInventory)
		{
			// Below the minimum, the deficit plus a random extra is rolled, and the deficit uses
			// up part of the swap count.
			int extra = UnityEngine.Random.Range(0, dataTraderInfo.MaxInventory - dataTraderInfo.MinInventory);
			int deficit = dataTraderInfo.MinInventory - count;
			stacksToAdd += deficit + extra;
			swapCount -= deficit;
			swapCount = Math.Max(swapCount, 0);
		}
		else if (count > dataTraderInfo.MaxInventory)
		{
			int extra = UnityEngine.Random.Range(0, dataTraderInfo.MaxInventory - dataTraderInfo.MinInventory);
			int excess = count - dataTraderInfo.MaxInventory;
			stacksToRemove += excess + extra;
		}
		else
		{
			int targetCount = UnityEngine.Random.Range(dataTraderInfo.MinInventory, dataTraderInfo.MaxInventory);
			if (targetCount < count)
			{
				stacksToRemove += count - targetCount;
			}
			else if (targetCount > count)
			{
				stacksToAdd += targetCount - count;
			}
		}
		stacksToRemove += swapCount;
		stacksToAdd += swapCount;
		for (int i = 0; i < stacksToRemove; i++)
		{
			if (trader.PrimaryInventory.Count > 0)
			{
				int index = UnityEngine.Random.Range(0, trader.PrimaryInventory.Count);
				trader.PrimaryInventory.RemoveAt(index);
			}
		}
		if (stacksToAdd > 0)
		{
			ItemStack[] rolled = dataTraderInfo.Spawn(stacksToAdd, 1f, 0f);
			for (int j = 0; j < rolled.Length; j++)
			{
				ItemStack itemStack = rolled[j];
				ItemClass itemClass = ItemClass.GetForId(itemStack.itemValue.type);
				// Items without quality top up partial stacks of the same type to Stacknumber; a
				// fully absorbed roll becomes empty and is not added.
				if (!itemClass.HasQuality)
				{
					for (int k = 0; k < trader.PrimaryInventory.Count; k++)
					{
						ItemStack stockStack = trader.PrimaryInventory[k];
						if (stockStack.itemValue.type == itemStack.itemValue.type && stockStack.count < itemClass.Stacknumber.Value)
						{
							int space = itemClass.Stacknumber.Value - stockStack.count;
							int moved = Math.Min(space, itemStack.count);
							stockStack.count += moved;
							itemStack.count -= moved;
							if (itemStack.count == 0)
							{
								rolled[j] = ItemStack.Empty.Clone();
							}
						}
					}
				}
				if (!rolled[j].IsEmpty())
				{
					trader.PrimaryInventory.Add(rolled[j]);
				}
			}
		}
		trader.TierItemGroups.Clear();
		for (int l = 0; l < dataTraderInfo.TierItemGroups.Count; l++)
		{
			trader.TierItemGroups.Add(dataTraderInfo.SpawnTierGroup(l, stacksToAdd));
		}
	}
}
