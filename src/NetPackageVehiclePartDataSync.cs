/*
 * Copies a vehicle's slot tags and item values into two parallel lists and sends them as a count
 * followed by tag and item pairs. On receipt each item is put into its slot by tag. On a
 * non-remote world (the server) the same package is then forwarded to all but the sending player's
 * entity. A client only applies the data and never forwards it.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The parts fitted to a vehicle (each slot's tag and item), after a player changed them; the
/// server takes them over and passes them on to everybody but that player.
/// </summary>
public class NetPackageVehiclePartDataSync : NetPackage
{
	private int vehicleEntityId;

	private int senderEntityId;

	/// <summary>
	/// Kept parallel: tags[i] names the slot that items[i] goes into.
	/// </summary>
	private readonly List<string> tags = new List<string>();

	private readonly List<ItemValue> items = new List<ItemValue>();

	public NetPackageVehiclePartDataSync()
	{
	}

	public NetPackageVehiclePartDataSync(EntityVehicle _vehicle, int _senderEntityId)
	{
		vehicleEntityId = _vehicle.entityId;
		senderEntityId = _senderEntityId;
		foreach (VehiclePart part in _vehicle.GetVehicle().GetParts())
		{
			tags.Add(part.GetTag());
			items.Add(part.GetItemValue());
		}
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.VehiclePartDataSync;
	}

	public override void read(BinaryReader _reader)
	{
		vehicleEntityId = _reader.ReadInt32();
		senderEntityId = _reader.ReadInt32();
		// The count travels as an Int16; read and write must agree on that width.
		int count = _reader.ReadInt16();
		for (int i = 0; i < count; i++)
		{
			tags.Add(_reader.ReadString());
			ItemValue item = ItemValue.None.Clone();
			item.Read(_reader);
			items.Add(item);
		}
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(vehicleEntityId);
		_writer.Write(senderEntityId);
		_writer.Write((short)tags.Count);
		for (int i = 0; i < tags.Count; i++)
		{
			_writer.Write(tags[i]);
			items[i].Write(_writer);
		}
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		EntityVehicle vehicle = _world != null ? _world.GetEntity(vehicleEntityId) as EntityVehicle : null;
		if (vehicle == null)
		{
			return;
		}
		for (int i = 0; i < tags.Count; i++)
		{
			vehicle.GetVehicle().SetPartInSlot(tags[i], items[i]);
		}
		if (!_world.IsRemote())
		{
			// Forwarding this same instance re-sends the lists it read, so clients apply exactly
			// what the server applied.
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendPackage(this, new IPackageDestinationFilter[] { new PackageDestinationAllButEntityID(senderEntityId) });
		}
	}

	public override int GetLength()
	{
		return 10 + tags.Count * 20;
	}
}
