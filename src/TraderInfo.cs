/*
 * A trader kind from traders.xml: how often its stock is renewed and how big it is, the items it
 * may stock (single items or references to shared item groups, each with a count range), and the
 * tier groups offered by player level. traderInfoList holds the traders by id, traderItemGroups
 * the shared groups by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class TraderInfo
{
	/// <summary>
	/// One stock entry: an item with its count and quality range, or a whole group.
	/// </summary>
	public class TraderItem
	{
		public ItemValue itemValue;

		public TraderItemGroup group;

		public int minCount = 1;

		public int maxCount = 1;

		public int minQuality = -1;

		public int maxQuality = -1;

		public TraderItemGroup parentGroup;
	}

	public class TraderItemGroup
	{
		public string name;

		public int minCount;

		public int maxCount;

		public List<TraderItem> items = new List<TraderItem>();
	}

	public class TierItemGroup
	{
		public int minCount;

		public int maxCount;

		public int minLevel;

		public int maxLevel;

		public List<TraderItem> traderItems = new List<TraderItem>();
	}

	private const int cMaxTraders = 256;

	public static TraderInfo[] traderInfoList;

	public static Dictionary<string, TraderItemGroup> traderItemGroups;

	/// <summary>
	/// The item traders pay and take.
	/// </summary>
	public static string CurrencyItem = "casinoCoin";

	public int Id;

	public int ResetInterval = 1;

	public int MinItemsSwapped;

	public int MaxItemsSwapped;

	public int MinInventory;

	public int MaxInventory;

	public bool PlayerOwned;

	public bool Rentable;

	public int minCount;

	public int maxCount;

	public List<TraderItem> traderItems = new List<TraderItem>();

	public List<TierItemGroup> TierItemGroups = new List<TierItemGroup>();

	public static void InitStatic()
	{
		TraderInfo.traderInfoList = new TraderInfo[cMaxTraders];
		TraderInfo.traderItemGroups = new Dictionary<string, TraderItemGroup>();
	}

	/// <summary>
	/// The renewal interval in world ticks (a day is 24000).
	/// </summary>
	public int ResetIntervalInTicks
	{
		get { return this.ResetInterval * 24000; }
	}

	/// <summary>
	/// Rolls up to _numSlots stacks of the trader's stock; items with quality get one near
	/// _quality (0..1) of the highest, raised by _qualityBonus, unless their entry sets a range.
	/// </summary>
	public ItemStack[] Spawn(int _numSlots, float _quality, float _qualityBonus)
	{
		List<ItemStack> result = new List<ItemStack>();
		TraderInfo.spawn(this.traderItems, this.minCount, this.maxCount, _numSlots, _quality + _qualityBonus, result);
		return result.ToArray();
	}

	public ItemStack[] SpawnTierGroup(int _index, int _numSlots)
	{
		TierItemGroup tier = this.TierItemGroups[_index];
		List<ItemStack> result = new List<ItemStack>();
		TraderInfo.spawn(tier.traderItems, tier.minCount, tier.maxCount, _numSlots, 1f, result);
		return result.ToArray();
	}

	/// <summary>
	/// Picks _min.._max different entries (all of them if _min is -1) and adds their items.
	/// </summary>
	private static void spawn(List<TraderItem> _entries, int _min, int _max, int _numSlots, float _quality, List<ItemStack> _result)
	{
		List<TraderItem> pool = new List<TraderItem>(_entries);
		int count = (_min < 0) ? pool.Count : Random.Range(_min, _max + 1);
		for (int i = 0; i < count && pool.Count > 0 && _result.Count < _numSlots; i++)
		{
			int pick = (_min < 0) ? 0 : Random.Range(0, pool.Count);
			TraderItem entry = pool[pick];
			pool.RemoveAt(pick);
			if (entry.group != null)
			{
				TraderInfo.spawn(entry.group.items, entry.group.minCount, entry.group.maxCount, _numSlots, _quality, _result);
				continue;
			}
			ItemValue itemValue = entry.itemValue.Clone();
			if (itemValue.HasQuality)
			{
				itemValue.Quality = (entry.minQuality >= 0) ? Random.Range(entry.minQuality, entry.maxQuality + 1) : Mathf.Clamp((int)(_quality * Random.Range(0.8f, 1f) * Constants.cItemMaxQuality), 1, Constants.cItemMaxQuality);
			}
			_result.Add(new ItemStack(itemValue, Random.Range(entry.minCount, entry.maxCount + 1)));
		}
	}
}
