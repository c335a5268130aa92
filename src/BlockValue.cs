/*
 * The value a chunk stores for one block, packed in 32 bits: type (12 bits), rotation (5), meta
 * (4), the child flag of multi-blocks, the decal flag, the decal face (3) and texture (6).
 */
public struct BlockValue
{
	private const uint cTypeMask = 0xFFFu;
	private const int cRotationShift = 12;
	private const int cMetaShift = 17;
	private const int cChildShift = 21;
	private const int cDecalShift = 22;
	private const int cDecalFaceShift = 23;
	private const int cDecalTexShift = 26;

	public static BlockValue Air = new BlockValue(0u);

	public uint rawData;

	public BlockValue(uint _rawData)
	{
		this.rawData = _rawData;
	}

	public int type
	{
		get { return (int)(this.rawData & cTypeMask); }
		set { this.rawData = (this.rawData & ~cTypeMask) | ((uint)value & cTypeMask); }
	}

	public byte rotation
	{
		get { return (byte)this.get(cRotationShift, 0x1Fu); }
		set { this.put(cRotationShift, 0x1Fu, value); }
	}

	public byte meta
	{
		get { return (byte)this.get(cMetaShift, 0xFu); }
		set { this.put(cMetaShift, 0xFu, value); }
	}

	public bool ischild
	{
		get { return this.get(cChildShift, 1u) != 0; }
		set { this.put(cChildShift, 1u, value ? 1u : 0u); }
	}

	public bool hasdecal
	{
		get { return this.get(cDecalShift, 1u) != 0; }
		set { this.put(cDecalShift, 1u, value ? 1u : 0u); }
	}

	public BlockFace decalface
	{
		get { return (BlockFace)this.get(cDecalFaceShift, 7u); }
		set { this.put(cDecalFaceShift, 7u, (uint)value); }
	}

	public byte decaltex
	{
		get { return (byte)this.get(cDecalTexShift, 0x3Fu); }
		set { this.put(cDecalTexShift, 0x3Fu, value); }
	}

	private uint get(int _shift, uint _mask)
	{
		return (this.rawData >> _shift) & _mask;
	}

	private void put(int _shift, uint _mask, uint _value)
	{
		this.rawData = (this.rawData & ~(_mask << _shift)) | ((_value & _mask) << _shift);
	}

	/// <summary>
	/// Sets type, rotation, meta and the child flag at once and returns the result.
	/// </summary>
	public BlockValue set(int _type, byte _rotation, byte _meta, int _ischild)
	{
		this.rawData = 0u;
		this.type = _type;
		this.rotation = _rotation;
		this.meta = _meta;
		this.ischild = _ischild != 0;
		return this;
	}

	/// <summary>
	/// How strongly this block holds the other: the weaker glue of the two materials.
	/// </summary>
	public int GetForceToOtherBlock(BlockValue _other)
	{
		MaterialBlock own = Block.list[this.type].blockMaterial;
		MaterialBlock other = Block.list[_other.type].blockMaterial;
		return Utils.FastMin(own.StabilityGlue, other.StabilityGlue);
	}

	public override bool Equals(object _obj)
	{
		return _obj is BlockValue && ((BlockValue)_obj).rawData == this.rawData;
	}

	public override int GetHashCode()
	{
		return (int)this.rawData;
	}

	public override string ToString()
	{
		return string.Format("id={0} r={1} m={2}", this.type, this.rotation, this.meta);
	}
}
