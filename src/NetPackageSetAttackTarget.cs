/*
 * Tells the receiver which target id an entity has. The id is stored in net_attackTargetId when
 * the entity exists and is an EntityAlive, and is otherwise ignored.
 */
using System.IO;

public class NetPackageSetAttackTarget : NetPackage
{
	private int targetId;

	private int entityId;

	public NetPackageSetAttackTarget()
	{
	}

	/// <summary>
	/// Arguments come entity first and target second, the same order as on the wire, although the
	/// fields are declared the other way round.
	/// </summary>
	public NetPackageSetAttackTarget(int entityId, int targetId)
	{
		this.entityId = entityId;
		this.targetId = targetId;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.SetAttackTarget;
	}

	public override void read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.targetId = _reader.ReadInt32();
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(this.entityId);
		_writer.Write(this.targetId);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		EntityAlive entityAlive = _world.GetEntity(this.entityId) as EntityAlive;
		if (entityAlive == null)
		{
			return;
		}
		entityAlive.net_attackTargetId = this.targetId;
	}

	public override int GetLength()
	{
		return 8;
	}
}
