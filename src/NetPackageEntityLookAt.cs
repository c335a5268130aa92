/*
 * Sends an entity id and a look position; on receipt the position is set on the receiving world's
 * entity when that entity exists and is an EntityAlive.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Where an entity looks; the server passes it on to the players that track the entity.
/// </summary>
public class NetPackageEntityLookAt : NetPackage
{
	private int entityId;

	private Vector3 lookPos;

	public NetPackageEntityLookAt()
	{
	}

	public NetPackageEntityLookAt(int _entityId, Vector3 _lookPos)
	{
		entityId = _entityId;
		lookPos = _lookPos;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.EntityLookAt;
	}

	public override void read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
		// Read order mirrors write: the id first, then the vector through NetworkUtils.
		lookPos = NetworkUtils.ReadVector3(_reader);
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(entityId);
		NetworkUtils.Write(_writer, lookPos);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// A missing world, an unknown id or a non-living entity makes this a no-op.
		EntityAlive entity = _world != null ? _world.GetEntity(entityId) as EntityAlive : null;
		if (entity != null)
		{
			entity.SetLookPosition(lookPos);
		}
	}

	public override int GetLength()
	{
		return 16;
	}
}
