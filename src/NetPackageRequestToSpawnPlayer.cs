/*
 * Sends the view size in chunks and the player profile; on arrival it hands both, with the sender,
 * to the connection callbacks as a spawn request.
 */
using System.IO;

public class NetPackageRequestToSpawnPlayer : NetPackage
{
	private int chunkViewDim;

	private PlayerProfile PlayerProfile;

	public NetPackageRequestToSpawnPlayer()
	{
	}

	public NetPackageRequestToSpawnPlayer(int _chunkViewDim, PlayerProfile _playerProfile)
	{
		this.chunkViewDim = _chunkViewDim;
		this.PlayerProfile = _playerProfile;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.RequestToSpawnPlayer;
	}

	public override void read(BinaryReader _reader)
	{
		// chunkViewDim travels as Int16, so only -32768 to 32767 round-trip.
		this.chunkViewDim = (int)_reader.ReadInt16();
		this.PlayerProfile = PlayerProfile.Read(_reader);
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write((short)this.chunkViewDim);
		this.PlayerProfile.Write(_writer);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.RequestToSpawnPlayer(base.Sender, this.chunkViewDim, this.PlayerProfile);
	}

	public override int GetLength()
	{
		return 50;
	}
}
