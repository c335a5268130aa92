/*
 * Copies a vehicle's locked flag, owner id and password hash, sends them as fixed-size fields, and
 * on receipt writes them onto the vehicle with the same entity id. A server then forwards the
 * package to every client but the sender's. A client, whose world is remote, stops after applying
 * it.
 */
using System.IO;

/// <summary>
/// A vehicle's lock state (locked, owner, password hash), after a player changed it; the server
/// takes it over and passes it on to everybody but that player.
/// </summary>
public class NetPackageVehicleStateDataSync : NetPackage
{
	private int vehicleEntityId;

	/// <summary>
	/// The entity id of the player that made the change, used only to leave that player out when
	/// the server forwards.
	/// </summary>
	private int senderEntityId;

	private bool isLocked;

	private int ownerId;

	private int passwordHash;

	public NetPackageVehicleStateDataSync()
	{
	}

	public NetPackageVehicleStateDataSync(EntityVehicle _vehicle, int _senderEntityId)
	{
		vehicleEntityId = _vehicle.entityId;
		senderEntityId = _senderEntityId;
		isLocked = _vehicle.isLocked;
		ownerId = _vehicle.GetVehicle().OwnerId;
		passwordHash = _vehicle.GetVehicle().PasswordHash;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.VehicleStateDataSync;
	}

	public override void read(BinaryReader _reader)
	{
		vehicleEntityId = _reader.ReadInt32();
		senderEntityId = _reader.ReadInt32();
		isLocked = _reader.ReadBoolean();
		ownerId = _reader.ReadInt32();
		passwordHash = _reader.ReadInt32();
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(vehicleEntityId);
		_writer.Write(senderEntityId);
		_writer.Write(isLocked);
		_writer.Write(ownerId);
		_writer.Write(passwordHash);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		EntityVehicle vehicle = _world != null ? _world.GetEntity(vehicleEntityId) as EntityVehicle : null;
		if (vehicle == null)
		{
			return;
		}
		vehicle.isLocked = isLocked;
		vehicle.GetVehicle().OwnerId = ownerId;
		vehicle.GetVehicle().PasswordHash = passwordHash;
		if (!_world.IsRemote())
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendPackage(this, new IPackageDestinationFilter[] { new PackageDestinationAllButEntityID(senderEntityId) });
		}
	}

	public override int GetLength()
	{
		// Seventeen bytes: four Int32 fields and one Boolean, not counting the type byte.
		return 17;
	}
}
