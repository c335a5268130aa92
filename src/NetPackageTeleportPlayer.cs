/*
 * Sends only a position. The receiver applies it to its local player through SetPosition and does
 * nothing when there is no world or no local player.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Moves the receiving game's own player to a position (the server moves a client's player).
/// </summary>
public class NetPackageTeleportPlayer : NetPackage
{
	private Vector3 pos;

	public NetPackageTeleportPlayer()
	{
	}

	public NetPackageTeleportPlayer(Vector3 _pos)
	{
		pos = _pos;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.TeleportPlayer;
	}

	public override void read(BinaryReader _reader)
	{
		// Read and write both go through NetworkUtils, so the vector's layout matches on both
		// ends.
		pos = NetworkUtils.ReadVector3(_reader);
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		NetworkUtils.Write(_writer, pos);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		EntityPlayerLocal player = _world != null ? _world.GetLocalPlayer() : null;
		if (player != null)
		{
			player.SetPosition(pos);
		}
	}

	public override NetPackageDirection GetPackageDirection()
	{
		return NetPackageDirection.ToClient;
	}

	public override int GetLength()
	{
		return 12;
	}
}
