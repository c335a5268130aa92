using System;
using System.IO;

/// <summary>
/// Who a client is: its player name and id, its sign-in ticket (as text) and its compatibility
/// version; the first package a client sends once the server has let it in.
/// </summary>
public class NetPackagePlayerLogin : NetPackage
{
	private string playerName;

	private string playerId;

	private string token;

	private string version;

	public NetPackagePlayerLogin()
	{
	}

	public NetPackagePlayerLogin(byte[] _ticket)
	{
		playerName = GamePrefs.GetString(EnumGamePrefs.PlayerName);
		playerId = GamePrefs.GetString(EnumGamePrefs.PlayerId);
		token = Convert.ToBase64String(_ticket);
		version = Constants.cCompatibilityVersion;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.PlayerLogin;
	}

	public override void read(BinaryReader _reader)
	{
		playerName = _reader.ReadString();
		playerId = _reader.ReadString();
		token = _reader.ReadString();
		version = _reader.ReadString();
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(playerName);
		_writer.Write(playerId);
		_writer.Write(token);
		_writer.Write(version);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.PlayerLoginRPC(Sender, playerName, playerId, token, version);
	}

	public override NetPackageDirection GetPackageDirection()
	{
		return NetPackageDirection.ToServer;
	}

	public override int GetLength()
	{
		return 60 + token.Length;
	}
}
