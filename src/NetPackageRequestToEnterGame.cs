/*
 * Has no payload; on arrival it passes the sender to the connection callbacks as a request to
 * enter the game, and it does not check for a world.
 */
using System.IO;

public class NetPackageRequestToEnterGame : NetPackage
{
	public NetPackageRequestToEnterGame()
	{
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.RequestToEnterGame;
	}

	public override void read(BinaryReader _reader)
	{
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.RequestToEnterGame(base.Sender);
	}

	public override int GetLength()
	{
		return 20;
	}
}
