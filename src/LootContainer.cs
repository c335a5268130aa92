/*
 * A loot list: the grid size of containers using it, their sounds and opening time, and the items
 * it spawns with their chances and counts. lootList holds the lists by index (filled by the loot
 * config loader); lootPlaceholderMap turns placeholder blocks into one of their random blocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootContainer
{
	public class LootEntry
	{
		public ItemValue item;

		public int minCount = 1;

		public int maxCount = 1;

		public float prob = 1f;
	}

	/// <summary>
	/// Placeholder block types, each with the blocks that may take its place.
	/// </summary>
	public class PlaceholderMap
	{
		private Dictionary<int, List<BlockValue>> map = new Dictionary<int, List<BlockValue>>();

		public void Add(int _placeholderType, BlockValue _target)
		{
			List<BlockValue> targets;
			if (!this.map.TryGetValue(_placeholderType, out targets))
			{
				targets = new List<BlockValue>();
				this.map.Add(_placeholderType, targets);
			}
			targets.Add(_target);
		}

		/// <summary>
		/// A random block for a placeholder, turned as the placeholder was; other blocks stay.
		/// </summary>
		public BlockValue Replace(BlockValue _bv, System.Random _random)
		{
			List<BlockValue> targets;
			if (!this.map.TryGetValue(_bv.type, out targets))
			{
				return _bv;
			}
			BlockValue result = targets[_random.Next(targets.Count)];
			result.rotation = _bv.rotation;
			return result;
		}
	}

	private const int cMaxLootLists = 256;

	public static LootContainer[] lootList;

	public static PlaceholderMap lootPlaceholderMap;

	public int id;

	public Vector2i size = new Vector2i(1, 1);

	public string soundOpen;

	public string soundClose;

	public float openTime = 1f;

	public int minCount = 1;

	public int maxCount = 1;

	public List<LootEntry> itemsToSpawn = new List<LootEntry>();

	public static void InitStatic()
	{
		LootContainer.lootList = new LootContainer[cMaxLootLists];
		LootContainer.lootPlaceholderMap = new PlaceholderMap();
	}

	public static void Cleanup()
	{
		LootContainer.lootList = null;
		LootContainer.lootPlaceholderMap = null;
	}

	/// <summary>
	/// Picks minCount to maxCount entries (at most _numSlots), each by its chance, with counts
	/// scaled by the LootAbundance pref; items with quality get one near _quality (0..1) of the
	/// highest quality, raised by _qualityBonus.
	/// </summary>
	public ItemStack[] Spawn(int _numSlots, float _quality, float _qualityBonus)
	{
		List<ItemStack> result = new List<ItemStack>();
		float totalProb = 0f;
		for (int i = 0; i < this.itemsToSpawn.Count; i++)
		{
			totalProb += this.itemsToSpawn[i].prob;
		}
		int count = Mathf.Min(Random.Range(this.minCount, this.maxCount + 1), _numSlots);
		for (int i = 0; i < count && totalProb > 0f; i++)
		{
			float pick = Random.Range(0f, totalProb);
			LootEntry entry = this.itemsToSpawn[this.itemsToSpawn.Count - 1];
			for (int j = 0; j < this.itemsToSpawn.Count; j++)
			{
				pick -= this.itemsToSpawn[j].prob;
				if (pick <= 0f)
				{
					entry = this.itemsToSpawn[j];
					break;
				}
			}
			int itemCount = Mathf.Max(1, Random.Range(entry.minCount, entry.maxCount + 1) * GamePrefs.GetInt(EnumGamePrefs.LootAbundance) / 100);
			ItemValue itemValue = entry.item.Clone();
			if (itemValue.HasQuality)
			{
				itemValue.Quality = Mathf.Clamp((int)((_quality + _qualityBonus) * Random.Range(0.8f, 1f) * Constants.cItemMaxQuality), 1, Constants.cItemMaxQuality);
			}
			result.Add(new ItemStack(itemValue, itemCount));
		}
		return result.ToArray();
	}
}
