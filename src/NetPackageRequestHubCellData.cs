/*
 * Sends a hub cell's grid position from a client. The server asks its random world data loader to
 * send that cell's data to the client the package came from.
 */
using System.IO;
using RWG2;

/// <summary>
/// A client asks the server for the generated data of one hub cell of the random world.
/// </summary>
public class NetPackageRequestHubCellData : NetPackage
{
	private Vector2i gridPos;

	public NetPackageRequestHubCellData()
	{
	}

	public NetPackageRequestHubCellData(Vector2i _gridPos)
	{
		gridPos = _gridPos;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.RequestHubCellData;
	}

	public override void read(BinaryReader _reader)
	{
		gridPos = new Vector2i(_reader.ReadInt32(), _reader.ReadInt32());
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(gridPos.x);
		_writer.Write(gridPos.y);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// Sender is set by Parse from the connection the package arrived on; without it there is
		// no client to answer.
		if (RWGCore.Instance != null && Sender != null)
		{
			RWGCore.Instance.rwgDataLoader.SendHubCellDataToClient(Sender, gridPos);
		}
	}

	public override NetPackageDirection GetPackageDirection()
	{
		return NetPackageDirection.ToServer;
	}

	public override int GetLength()
	{
		return 8;
	}
}
