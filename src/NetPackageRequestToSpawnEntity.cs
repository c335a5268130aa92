/*
 * Carries entity creation data to the receiver, which asks its game manager to spawn the entity;
 * nothing happens when there is no world.
 */
using System.IO;

public class NetPackageRequestToSpawnEntity : NetPackage
{
	private EntityCreationData entityCreationData;

	public NetPackageRequestToSpawnEntity()
	{
	}

	public NetPackageRequestToSpawnEntity(EntityCreationData _es)
	{
		this.entityCreationData = _es;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.RequestToSpawnEntity;
	}

	public override void read(BinaryReader _reader)
	{
		this.entityCreationData = new EntityCreationData();
		// read and write pass the same true flag to the creation data, so the two calls must keep
		// matching flags for the layouts to agree.
		this.entityCreationData.read(_reader, true);
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		this.entityCreationData.write(_writer, true);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		_world.GetGameManager().RequestToSpawnEntityServer(this.entityCreationData);
	}

	public override int GetLength()
	{
		return 32;
	}
}
