/*
 * A number of equal items in one slot. The stack size limit comes from the item class.
 */
using System.IO;

public class ItemStack
{
	public static ItemStack Empty = new ItemStack(ItemValue.None, 0);

	public ItemValue itemValue;

	public int count;

	public ItemStack()
	{
		this.itemValue = ItemValue.None.Clone();
	}

	public ItemStack(ItemValue _itemValue, int _count)
	{
		this.itemValue = _itemValue;
		this.count = _count;
	}

	/// <summary>
	/// "name" or "name=count", as item lists in the config are written.
	/// </summary>
	public static ItemStack FromString(string _s)
	{
		string[] parts = _s.Split('=');
		int count = (parts.Length > 1) ? int.Parse(parts[1].Trim()) : 1;
		return new ItemStack(ItemClass.GetItem(parts[0].Trim()), count);
	}

	public static ItemStack[] CreateArray(int _size)
	{
		ItemStack[] array = new ItemStack[_size];
		for (int i = 0; i < _size; i++)
		{
			array[i] = ItemStack.Empty.Clone();
		}
		return array;
	}

	public static ItemStack[] Clone(ItemStack[] _array)
	{
		return ItemStack.Clone(_array, 0, _array.Length);
	}

	public static ItemStack[] Clone(ItemStack[] _array, int _start, int _length)
	{
		ItemStack[] result = new ItemStack[_length];
		for (int i = 0; i < _length; i++)
		{
			ItemStack stack = _array[_start + i];
			result[i] = (stack != null) ? stack.Clone() : ItemStack.Empty.Clone();
		}
		return result;
	}

	/// <summary>
	/// Puts the whole stack onto a stack of its kind with room for all of it, else into the first
	/// empty slot. Returns the slot used, or -1 when none could take it all.
	/// </summary>
	public static int AddToItemStackArray(ItemStack[] _items, ItemStack _stack)
	{
		for (int i = 0; i < _items.Length; i++)
		{
			if (!_items[i].IsEmpty() && _items[i].StackTransferCount(_stack) >= _stack.count)
			{
				_items[i].count += _stack.count;
				return i;
			}
		}
		for (int i = 0; i < _items.Length; i++)
		{
			if (_items[i].IsEmpty())
			{
				_items[i] = _stack.Clone();
				return i;
			}
		}
		return -1;
	}

	public ItemStack Clone()
	{
		return new ItemStack((this.itemValue != null) ? this.itemValue.Clone() : ItemValue.None.Clone(), this.count);
	}

	public bool IsEmpty()
	{
		return this.count < 1 || this.itemValue.type == 0;
	}

	public void Clear()
	{
		this.itemValue = ItemValue.None.Clone();
		this.count = 0;
	}

	private int stackLimit()
	{
		ItemClass itemClass = ItemClass.GetForId(this.itemValue.type);
		return (itemClass != null) ? itemClass.Stacknumber.Value : 1;
	}

	/// <summary>
	/// Whether _count more items fit on this stack; if only some do, _count is lowered to them.
	/// </summary>
	public bool CanStackPartly(ref int _count)
	{
		int room = this.stackLimit() - this.count;
		if (room <= 0)
		{
			return false;
		}
		_count = Utils.FastMin(_count, room);
		return true;
	}

	/// <summary>
	/// Whether the other stack fits wholly on this one.
	/// </summary>
	public bool CanStackWith(ItemStack _other)
	{
		return this.itemValue.type == _other.itemValue.type && this.count + _other.count <= this.stackLimit();
	}

	/// <summary>
	/// How many items of the other stack this one can take (0 if it is empty or of another kind).
	/// </summary>
	public int StackTransferCount(ItemStack _other)
	{
		if (this.IsEmpty() || _other.IsEmpty() || this.itemValue.type != _other.itemValue.type || this.itemValue.HasQuality)
		{
			return 0;
		}
		return Utils.FastMax(0, Utils.FastMin(_other.count, this.stackLimit() - this.count));
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write((ushort)this.count);
		this.itemValue.Write(_bw);
	}

	public void Read(BinaryReader _br)
	{
		this.count = _br.ReadUInt16();
		this.itemValue = new ItemValue();
		this.itemValue.Read(_br);
	}

	public override string ToString()
	{
		return this.itemValue.ToString() + "=" + this.count;
	}
}
