/*
 * Carries the game mode, world name, game name and world time to a client. Write puts the four
 * fields after whatever the base write puts first. Read takes the four back in the same order, and
 * processing hands them to the connection callbacks.
 */
using System.IO;

/// <summary>
/// The game a client enters: game mode, world, game name and the world's time.
/// </summary>
public class NetPackageWorldInfo : NetPackage
{
	private string gameMode;

	private string levelName;

	private string gameName;

	private ulong ticks;

	public NetPackageWorldInfo()
	{
	}

	public NetPackageWorldInfo(string _gameMode, string _levelName, string _gameName, ulong _ticks)
	{
		gameMode = _gameMode;
		levelName = _levelName;
		gameName = _gameName;
		ticks = _ticks;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.WorldInfo;
	}

	public override void read(BinaryReader _reader)
	{
		// The order here must match write: three strings, then an unsigned 64-bit value. Changing
		// one side alone shifts every later field.
		gameMode = _reader.ReadString();
		levelName = _reader.ReadString();
		gameName = _reader.ReadString();
		ticks = _reader.ReadUInt64();
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(gameMode);
		_writer.Write(levelName);
		_writer.Write(gameName);
		_writer.Write(ticks);
	}

	// The persistent players are not sent.
	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.WorldInfo(gameMode, levelName, gameName, null, ticks);
	}

	public override NetPackageDirection GetPackageDirection()
	{
		return NetPackageDirection.ToClient;
	}

	public override int GetLength()
	{
		return 60;
	}
}
