using System.IO;

/// <summary>
/// A vending machine: a trader in a block. Its stock is its TraderData, restocked from the trader's
/// TraderInfo when it is opened; its owner and the users let in may change it.
/// </summary>
public class TileEntityVendingMachine : TileEntitySecure
{
	public TraderData TraderData = new TraderData(0);

	public TileEntityVendingMachine(Chunk _chunk) : base(_chunk)
	{
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		TraderData = new TraderData(_br.ReadInt32());
		TraderData.lastInventoryUpdate = _br.ReadUInt64();
		TraderData.PrimaryInventory.AddRange(TileEntity.ReadItems(_br));
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		_bw.Write(TraderData.TraderID);
		_bw.Write(TraderData.lastInventoryUpdate);
		TileEntity.WriteItems(_bw, TraderData.PrimaryInventory.ToArray());
	}
}
