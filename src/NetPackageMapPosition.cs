/*
 * Writes an entity id and a block position as three Int32 values, sent from client to server.
 * Receiving it changes nothing, since ProcessPackage has an empty body.
 */
using System.IO;

/// <summary>
/// The map position a client's player looks at (in blocks). The server sends nothing back.
/// </summary>
public class NetPackageMapPosition : NetPackage
{
	private int entityId;

	private Vector2i pos;

	public NetPackageMapPosition()
	{
	}

	public NetPackageMapPosition(int _entityId, Vector2i _pos)
	{
		entityId = _entityId;
		pos = _pos;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.MapPosition;
	}

	public override void read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
		// x is read before y, in the order write sends them.
		pos = new Vector2i(_reader.ReadInt32(), _reader.ReadInt32());
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(entityId);
		_writer.Write(pos.x);
		_writer.Write(pos.y);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
	}

	public override NetPackageDirection GetPackageDirection()
	{
		return NetPackageDirection.ToServer;
	}

	public override int GetLength()
	{
		// Twelve bytes for the three Int32 fields, not counting the type byte that base.write
		// adds.
		return 12;
	}
}
