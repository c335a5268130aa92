/*
 * The local player's backpack (bag) and toolbelt (the first inventory slots) as the windows see
 * them. Every change to that bag or toolbelt, made through this model or not, raises
 * OnBackpackItemsChanged or OnToolbeltItemsChanged so that open grids show it; the currency is
 * the count of the traders' currency item.
 */
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

public class XUiM_PlayerInventory : XUiModel
{
	private int currencyAmount;

	public event XUiEvent_BackpackItemsChanged OnBackpackItemsChanged;

	public event XUiEvent_ToolbeltItemsChanged OnToolbeltItemsChanged;

	public event XUiEvent_CurrencyChanged OnCurrencyChanged;

	// The player whose bag and toolbelt changes are passed on.
	private EntityPlayer watched;

	private EntityPlayer player
	{
		get
		{
			EntityPlayer current = XUiM_Player.GetPlayer();
			if (current != watched)
			{
				if (watched != null)
				{
					watched.bag.OnBackpackItemsChangedInternal -= onBackpackChanged;
					watched.inventory.OnToolbeltItemsChangedInternal -= onToolbeltChanged;
				}
				if (current != null)
				{
					current.bag.OnBackpackItemsChangedInternal += onBackpackChanged;
					current.inventory.OnToolbeltItemsChangedInternal += onToolbeltChanged;
				}
				watched = current;
			}
			return current;
		}
	}

	public Inventory Toolbelt
	{
		get
		{
			return player.inventory;
		}
	}

	public int CurrencyAmount
	{
		get
		{
			return currencyAmount;
		}
	}

	public ItemStack[] GetBackpackItemStacks()
	{
		return player.bag.GetSlots();
	}

	public void SetBackpackItemStacks(ItemStack[] _stacks)
	{
		player.bag.SetSlots(_stacks);
	}

	public ItemStack[] GetToolbeltItemStacks(int _count)
	{
		ItemStack[] stacks = new ItemStack[_count];
		for (int i = 0; i < _count; i++)
		{
			stacks[i] = Toolbelt.GetItem(i);
		}
		return stacks;
	}

	public void SetToolbeltItemStacks(ItemStack[] _stacks)
	{
		for (int i = 0; i < _stacks.Length; i++)
		{
			Toolbelt.SetItem(i, _stacks[i]);
		}
	}

	/// <summary>
	/// Into the backpack, else the toolbelt; false when neither has room for all of it.
	/// </summary>
	public bool AddItem(ItemStack _itemStack, bool _playCollectSound)
	{
		bool added = player.bag.AddItem(_itemStack) || player.inventory.AddItem(_itemStack);
		if (added && _playCollectSound)
		{
			Audio.Manager.PlayInsidePlayerHead("item_pickup");
		}
		return added;
	}

	public void DropItem(ItemStack _itemStack)
	{
		GameManager.Instance.ItemDropServer(_itemStack, player.GetPosition(), new Vector3(0.5f, 0f, 0.5f), player.entityId, 60f);
	}

	public int GetItemCount(ItemValue _itemValue)
	{
		return player.bag.GetItemCount(_itemValue) + player.inventory.GetItemCount(_itemValue);
	}

	public int GetItemCount(ItemValue _itemValue, bool _bConsiderTexture, int _seed, bool _bOnlyThisQuality)
	{
		return player.bag.GetItemCount(_itemValue, _bConsiderTexture, _bOnlyThisQuality) + player.inventory.GetItemCount(_itemValue, _bConsiderTexture, _seed, _bOnlyThisQuality);
	}

	/// <summary>
	/// Takes each stack's count times the multiplier, from the backpack first.
	/// </summary>
	public void RemoveItems(ItemStack[] _itemStacks, int _multiplier)
	{
		for (int i = 0; i < _itemStacks.Length; i++)
		{
			int count = _itemStacks[i].count * _multiplier;
			count -= player.bag.DecItem(_itemStacks[i].itemValue, count);
			if (count > 0)
			{
				player.inventory.DecItem(_itemStacks[i].itemValue, count);
			}
		}
	}

	/// <summary>
	/// Merges partial stacks of the same item and orders the backpack by item group and name,
	/// empty slots last.
	/// </summary>
	public void SortStacks()
	{
		List<ItemStack> stacks = new List<ItemStack>();
		ItemStack[] slots = GetBackpackItemStacks();
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i].IsEmpty())
			{
				continue;
			}
			ItemStack stack = slots[i].Clone();
			int stackSize = ItemClass.GetForId(stack.itemValue.type).Stacknumber.Value;
			for (int j = 0; j < stacks.Count && stack.count > 0 && !stack.itemValue.HasQuality; j++)
			{
				if (stacks[j].itemValue.type == stack.itemValue.type && stacks[j].count < stackSize)
				{
					int moved = Mathf.Min(stack.count, stackSize - stacks[j].count);
					stacks[j].count += moved;
					stack.count -= moved;
				}
			}
			if (stack.count > 0)
			{
				stacks.Add(stack);
			}
		}
		ItemStack[] sorted = stacks.OrderBy(a => ItemClass.GetForId(a.itemValue.type).Groups[0]).ThenBy(a => ItemClass.GetForId(a.itemValue.type).localizedName).ToArray();
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = (i < sorted.Length) ? sorted[i] : ItemStack.Empty.Clone();
		}
		SetBackpackItemStacks(slots);
	}

	public void RefreshCurrency()
	{
		currencyAmount = GetItemCount(ItemClass.GetItem(TraderInfo.CurrencyItem));
		if (OnCurrencyChanged != null)
		{
			OnCurrencyChanged();
		}
	}

	private void onBackpackChanged()
	{
		if (OnBackpackItemsChanged != null)
		{
			OnBackpackItemsChanged();
		}
	}

	private void onToolbeltChanged()
	{
		if (OnToolbeltItemsChanged != null)
		{
			OnToolbeltItemsChanged();
		}
	}
}
