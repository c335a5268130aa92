/*
 * A container of item stacks laid out in a grid of the size of its loot list. It is filled from
 * its loot list the first time it is opened (bTouched) and keeps its items with the chunk.
 */
using System.IO;
using UnityEngine;

public class TileEntityLootContainer : TileEntity
{
	public ushort lootListIndex;

	public ItemStack[] items = new ItemStack[0];

	public bool bTouched;

	public bool bWasTouched;

	public ulong worldTimeTouched;

	public bool bPlayerBackpack;

	public bool bPlayerStorage;

	private Vector2i containerSize;

	public TileEntityLootContainer(Chunk _chunk) : base(_chunk)
	{
	}

	public Vector2i GetContainerSize()
	{
		return this.containerSize;
	}

	/// <summary>
	/// Resizes the grid; the items are kept as far as they fit unless _bClearItems.
	/// </summary>
	public void SetContainerSize(Vector2i _size, bool _bClearItems)
	{
		this.containerSize = _size;
		ItemStack[] old = this.items;
		this.items = ItemStack.CreateArray(_size.x * _size.y);
		for (int i = 0; !_bClearItems && i < old.Length && i < this.items.Length; i++)
		{
			this.items[i] = old[i];
		}
	}

	public ItemStack[] GetItems()
	{
		return this.items;
	}

	public void UpdateSlot(int _idx, ItemStack _item)
	{
		this.items[_idx] = _item.Clone();
		this.SetModified();
	}

	public bool IsEmpty()
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			if (!this.items[i].IsEmpty())
			{
				return false;
			}
		}
		return true;
	}

	public void SetEmpty()
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i] = ItemStack.Empty.Clone();
		}
		this.bTouched = true;
		this.SetModified();
	}

	/// <summary>
	/// Adds as much of the stack as fits onto stacks of the same item from _startIdx on; true when
	/// all of it fitted.
	/// </summary>
	public bool TryStackItem(int _startIdx, ItemStack _stack)
	{
		for (int i = _startIdx; i < this.items.Length && _stack.count > 0; i++)
		{
			ItemStack item = this.items[i];
			if (item.IsEmpty() || item.itemValue.type != _stack.itemValue.type)
			{
				continue;
			}
			int add = Mathf.Min(ItemClass.GetForId(item.itemValue.type).Stacknumber.Value - item.count, _stack.count);
			if (add > 0)
			{
				item.count += add;
				_stack.count -= add;
				this.SetModified();
			}
		}
		return _stack.count == 0;
	}

	/// <summary>
	/// Puts the stack into the first empty slot; false when there is none.
	/// </summary>
	public bool AddItem(ItemStack _stack)
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			if (this.items[i].IsEmpty())
			{
				this.UpdateSlot(i, _stack);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Seconds it takes to open the container, from its loot list.
	/// </summary>
	public float GetOpenTime()
	{
		return LootContainer.lootList[this.lootListIndex].openTime;
	}

	/// <summary>
	/// The container is destroyed: its items drop where it stood.
	/// </summary>
	public void OnDestroy()
	{
		Vector3 pos = this.ToWorldPos().ToVector3() + new Vector3(0.5f, 0.5f, 0.5f);
		for (int i = 0; i < this.items.Length; i++)
		{
			if (!this.items[i].IsEmpty())
			{
				GameManager.Instance.ItemDropServer(this.items[i].Clone(), pos, Vector3.zero, -1, Constants.cItemDroppedOnDeathLifetime);
				this.items[i] = ItemStack.Empty.Clone();
			}
		}
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		this.lootListIndex = _br.ReadUInt16();
		this.containerSize = new Vector2i(_br.ReadInt32(), _br.ReadInt32());
		this.items = TileEntity.ReadItems(_br);
		this.bTouched = _br.ReadBoolean();
		this.worldTimeTouched = _br.ReadUInt64();
		this.bPlayerBackpack = _br.ReadBoolean();
		this.bPlayerStorage = _br.ReadBoolean();
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		_bw.Write(this.lootListIndex);
		_bw.Write(this.containerSize.x);
		_bw.Write(this.containerSize.y);
		TileEntity.WriteItems(_bw, this.items);
		_bw.Write(this.bTouched);
		_bw.Write(this.worldTimeTouched);
		_bw.Write(this.bPlayerBackpack);
		_bw.Write(this.bPlayerStorage);
	}
}
