/*
 * Carries a batch of block changes with the id of the persistent player who made them and the id
 * of the local player that changed them. On the server, processing first relays the message to
 * clients and then applies the changes; elsewhere it only applies them.
 */
using System.Collections.Generic;
using System.IO;

public class NetPackageSetBlock : NetPackage
{
	private List<BlockChangeInfo> BlockChanges;

	private string persistentPlayerId;

	private int localPlayerThatChanged;

	public NetPackageSetBlock()
	{
	}

	public NetPackageSetBlock(PersistentPlayerData _persistentPlayerData, List<BlockChangeInfo> _blockChanges, int _localPlayerThatChanged)
	{
		// Without player data the id is null, and it goes out as an empty string.
		this.persistentPlayerId = ((_persistentPlayerData != null) ? _persistentPlayerData.PlayerId : null);
		this.BlockChanges = _blockChanges;
		this.localPlayerThatChanged = _localPlayerThatChanged;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.SetBlock;
	}

	public override void read(BinaryReader _br)
	{
		this.persistentPlayerId = _br.ReadString();
		// An empty string read back becomes null, so a null id and an empty id arrive the same
		// way.
		if (this.persistentPlayerId.Length == 0)
		{
			this.persistentPlayerId = null;
		}
		// The count is an Int16 on the wire, so up to 32767 changes round-trip.
		int changeCount = _br.ReadInt16();
		this.BlockChanges = new List<BlockChangeInfo>();
		for (int i = 0; i < changeCount; i++)
		{
			BlockChangeInfo blockChangeInfo = new BlockChangeInfo();
			blockChangeInfo.Read(_br);
			this.BlockChanges.Add(blockChangeInfo);
		}
		this.localPlayerThatChanged = _br.ReadInt32();
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		_bw.Write((this.persistentPlayerId == null) ? string.Empty : this.persistentPlayerId);
		int count = this.BlockChanges.Count;
		_bw.Write((short)count);
		for (int i = 0; i < count; i++)
		{
			this.BlockChanges[i].Write(_bw);
		}
		_bw.Write(this.localPlayerThatChanged);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (Steam.Network.IsServer)
		{
			_netConnectionCallback.SetBlocksOnClients(this.localPlayerThatChanged, this);
		}
		_netConnectionCallback.ChangeBlocks(this.persistentPlayerId, this.BlockChanges);
	}

	public override int GetLength()
	{
		// Estimates 16 bytes per change, so 3 changes give 48; the id strings are not counted.
		return this.BlockChanges.Count * 16;
	}
}
