/*
 * One item as it exists in the world: its type (a block id below Block.ItemsStartHere, else an
 * item id), quality, wear, the meta value (ammo in the magazine, ...), the selected ammo type and
 * the part and attachment items it is made of.
 */
using System.IO;
using UnityEngine;

public class ItemValue
{
	public static ItemValue None = new ItemValue(0, false);

	public int type;

	public int Quality;

	public int UseTimes;

	public int Meta;

	public byte SelectedAmmoTypeIndex;

	public ItemValue[] Parts = new ItemValue[0];

	public ItemValue[] Attachments = new ItemValue[0];

	public ItemValue()
	{
	}

	/// <summary>
	/// A new item of the type; items with quality get a random one.
	/// </summary>
	public ItemValue(int _type, bool _bCreateDefaultParts) : this(_type, 1, Constants.cItemMaxQuality, _bCreateDefaultParts)
	{
	}

	/// <summary>
	/// A new item whose quality (and its parts' quality) lies between _minQuality and _maxQuality.
	/// </summary>
	public ItemValue(int _type, int _minQuality, int _maxQuality, bool _bCreateDefaultParts)
	{
		this.type = _type;
		ItemClass itemClass = ItemClass.GetForId(_type);
		if (itemClass == null)
		{
			return;
		}
		if (itemClass.HasQuality)
		{
			this.Quality = Random.Range(_minQuality, _maxQuality + 1);
		}
		if (itemClass.HasParts)
		{
			this.Parts = new ItemValue[itemClass.PartTypes.Length];
			for (int i = 0; i < this.Parts.Length && _bCreateDefaultParts; i++)
			{
				ItemClass part = ItemClass.GetItemClass(itemClass.PartTypes[i]);
				this.Parts[i] = (part != null) ? new ItemValue(part.Id, _minQuality, _maxQuality, false) : ItemValue.None.Clone();
			}
		}
	}

	public bool HasQuality
	{
		get
		{
			ItemClass itemClass = ItemClass.GetForId(this.type);
			return itemClass != null && itemClass.HasQuality;
		}
	}

	/// <summary>
	/// How often the item can be used before it breaks, from its degradation at its quality.
	/// </summary>
	public int MaxUseTimes
	{
		get
		{
			return AttributeBase.GetVal<AttributeDegradationMax>(this, 0);
		}
	}

	public bool IsEmpty()
	{
		return this.type == 0;
	}

	public BlockValue ToBlockValue()
	{
		if (this.type >= Block.ItemsStartHere)
		{
			return BlockValue.Air;
		}
		BlockValue blockValue = BlockValue.Air;
		blockValue.type = this.type;
		return blockValue;
	}

	public ItemValue Clone()
	{
		ItemValue itemValue = (ItemValue)this.MemberwiseClone();
		itemValue.Parts = ItemValue.cloneAll(this.Parts);
		itemValue.Attachments = ItemValue.cloneAll(this.Attachments);
		return itemValue;
	}

	private static ItemValue[] cloneAll(ItemValue[] _values)
	{
		ItemValue[] result = new ItemValue[_values.Length];
		for (int i = 0; i < _values.Length; i++)
		{
			result[i] = (_values[i] != null) ? _values[i].Clone() : null;
		}
		return result;
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write((ushort)this.type);
		if (this.type == 0)
		{
			return;
		}
		_bw.Write(this.Quality);
		_bw.Write(this.UseTimes);
		_bw.Write(this.Meta);
		_bw.Write(this.SelectedAmmoTypeIndex);
		ItemValue.writeAll(_bw, this.Parts);
		ItemValue.writeAll(_bw, this.Attachments);
	}

	private static void writeAll(BinaryWriter _bw, ItemValue[] _values)
	{
		_bw.Write((byte)_values.Length);
		for (int i = 0; i < _values.Length; i++)
		{
			(_values[i] ?? ItemValue.None).Write(_bw);
		}
	}

	public void Read(BinaryReader _br)
	{
		this.type = _br.ReadUInt16();
		this.Quality = 0;
		this.UseTimes = 0;
		this.Meta = 0;
		this.SelectedAmmoTypeIndex = 0;
		this.Parts = new ItemValue[0];
		this.Attachments = new ItemValue[0];
		if (this.type == 0)
		{
			return;
		}
		this.Quality = _br.ReadInt32();
		this.UseTimes = _br.ReadInt32();
		this.Meta = _br.ReadInt32();
		this.SelectedAmmoTypeIndex = _br.ReadByte();
		this.Parts = ItemValue.readAll(_br);
		this.Attachments = ItemValue.readAll(_br);
	}

	private static ItemValue[] readAll(BinaryReader _br)
	{
		ItemValue[] result = new ItemValue[_br.ReadByte()];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = new ItemValue();
			result[i].Read(_br);
		}
		return result;
	}

	public override bool Equals(object _obj)
	{
		ItemValue other = _obj as ItemValue;
		if (other == null || other.type != this.type || other.Quality != this.Quality || other.UseTimes != this.UseTimes || other.Meta != this.Meta || other.SelectedAmmoTypeIndex != this.SelectedAmmoTypeIndex)
		{
			return false;
		}
		return ItemValue.equalAll(this.Parts, other.Parts) && ItemValue.equalAll(this.Attachments, other.Attachments);
	}

	private static bool equalAll(ItemValue[] _a, ItemValue[] _b)
	{
		if (_a.Length != _b.Length)
		{
			return false;
		}
		for (int i = 0; i < _a.Length; i++)
		{
			if (!object.Equals(_a[i], _b[i]))
			{
				return false;
			}
		}
		return true;
	}

	public override int GetHashCode()
	{
		return this.type * 31 + this.Quality;
	}

	public override string ToString()
	{
		ItemClass itemClass = ItemClass.GetForId(this.type);
		return (itemClass != null) ? itemClass.GetItemName() : this.type.ToString();
	}
}
