/*
 * Carries a game name, a hub cell's grid position and that cell's bytes from server to client. On
 * receipt, the game name and the locally set world name form a client-side RWGDataInfo, and the
 * data loader stores the bytes under that grid position. Without an RWGCore instance the package
 * is dropped.
 */
using System.IO;
using RWG2;

/// <summary>
/// The generated data of one hub cell of the server's random world; the client stores it as
/// its own world data loader keeps hub cells.
/// </summary>
public class NetPackageHubCellData : NetPackage
{
	private string gameName;

	private Vector2i gridPos;

	private byte[] data;

	public NetPackageHubCellData()
	{
	}

	public NetPackageHubCellData(string _gameName, Vector2i _gridPos, byte[] _data)
	{
		gameName = _gameName;
		gridPos = _gridPos;
		data = _data;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.HubCellData;
	}

	public override void read(BinaryReader _reader)
	{
		gameName = _reader.ReadString();
		gridPos = new Vector2i(_reader.ReadInt32(), _reader.ReadInt32());
		// The byte count comes before the data, so read takes exactly as many bytes as write sent.
		data = _reader.ReadBytes(_reader.ReadInt32());
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(gameName);
		_writer.Write(gridPos.x);
		_writer.Write(gridPos.y);
		_writer.Write(data.Length);
		_writer.Write(data);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (RWGCore.Instance == null)
		{
			return;
		}
		RWGDataInfo info = new RWGDataInfo
		{
			gameName = gameName,
			worldName = GamePrefs.GetString(EnumGamePrefs.GameWorld),
			isClient = true
		};
		RWGCore.Instance.rwgDataLoader.dataLoader.SetHubCellBytes(gridPos, info, data);
	}

	public override NetPackageDirection GetPackageDirection()
	{
		return NetPackageDirection.ToClient;
	}

	public override int GetLength()
	{
		return 16 + data.Length;
	}
}
