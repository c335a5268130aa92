/*
 * One block change sent between server and clients: the block value and/or the density at a
 * position of a chunk cluster.
 */
using System.IO;

public class BlockChangeInfo
{
	public int clrIdx;

	public Vector3i pos;

	public bool bChangeBlockValue;

	public BlockValue blockValue;

	public bool bChangeDensity;

	public sbyte density;

	public void Write(BinaryWriter _bw)
	{
		_bw.Write((byte)this.clrIdx);
		_bw.Write(this.pos.x);
		_bw.Write(this.pos.y);
		_bw.Write(this.pos.z);
		_bw.Write(this.bChangeBlockValue);
		_bw.Write(this.blockValue.rawData);
		_bw.Write(this.bChangeDensity);
		_bw.Write(this.density);
	}

	public void Read(BinaryReader _br)
	{
		this.clrIdx = _br.ReadByte();
		this.pos = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		this.bChangeBlockValue = _br.ReadBoolean();
		this.blockValue = new BlockValue(_br.ReadUInt32());
		this.bChangeDensity = _br.ReadBoolean();
		this.density = _br.ReadSByte();
	}
}
