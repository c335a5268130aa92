using System.IO;

/// <summary>
/// The entity id and team of the player the server spawned for a client.
/// </summary>
public class NetPackagePlayerId : NetPackage
{
	private int entityId;

	private int teamNumber;

	public NetPackagePlayerId()
	{
	}

	public NetPackagePlayerId(int _entityId, int _teamNumber)
	{
		entityId = _entityId;
		teamNumber = _teamNumber;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.PlayerId;
	}

	public override void read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
		teamNumber = _reader.ReadInt32();
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(entityId);
		_writer.Write(teamNumber);
	}

	// The player's saved data is not sent.
	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.PlayerId(entityId, teamNumber, null);
	}

	public override NetPackageDirection GetPackageDirection()
	{
		return NetPackageDirection.ToClient;
	}

	public override int GetLength()
	{
		return 8;
	}
}
