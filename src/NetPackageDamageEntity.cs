/*
 * Carries one DamageResponse as flat fields. The constructor reduces the response's Source to a
 * damage type and an entity id. write sends those two values, then the response's values. read
 * rebuilds a source from the two ids and reads the remaining values back in the same order.
 * ProcessPackage applies the rebuilt response to the receiving world's entity with that id, when
 * there is one.
 */
using System.IO;

/// <summary>
/// The damage an entity took (its DamageResponse and what caused it), so the other end applies
/// the same: the server passes it on to the players that track the entity.
/// </summary>
public class NetPackageDamageEntity : NetPackage
{
	private int entityId;

	private DamageResponse dmResponse;

	private EnumDamageSourceType sourceType;

	private int sourceEntityId;

	public NetPackageDamageEntity()
	{
	}

	public NetPackageDamageEntity(int _entityId, DamageResponse _dmResponse)
	{
		entityId = _entityId;
		dmResponse = _dmResponse;
		// A response without a Source is sent as Undef with entity id -1.
		sourceType = _dmResponse.Source != null ? _dmResponse.Source.GetName() : EnumDamageSourceType.Undef;
		sourceEntityId = _dmResponse.Source != null ? _dmResponse.Source.getEntityId() : -1;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.DamageEntity;
	}

	public override void read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
		sourceType = (EnumDamageSourceType)_reader.ReadInt32();
		sourceEntityId = _reader.ReadInt32();
		// Starts from a default response, so any field this package does not carry keeps its
		// default value.
		dmResponse = default(DamageResponse);
		// -1 means no source entity and gives a plain DamageSource; any other id gives a
		// DamageSourceEntity. Only these two values of the original source travel.
		dmResponse.Source = sourceEntityId != -1 ? new DamageSourceEntity(sourceType, sourceEntityId) : new DamageSource(sourceType);
		dmResponse.Strength = _reader.ReadInt32();
		dmResponse.ModStrength = _reader.ReadInt32();
		dmResponse.Critical = _reader.ReadBoolean();
		dmResponse.Fatal = _reader.ReadBoolean();
		dmResponse.Dismember = _reader.ReadBoolean();
		dmResponse.TurnIntoCrawler = _reader.ReadBoolean();
		dmResponse.CrippleLegs = _reader.ReadBoolean();
		dmResponse.PainHit = _reader.ReadBoolean();
		dmResponse.HitBodyPart = (EnumBodyPartHit)_reader.ReadInt32();
		dmResponse.HitDirection = (Utils.EnumHitDirection)_reader.ReadInt32();
		dmResponse.ArmorSlot = (XMLData.Item.EnumEquipmentSlot)_reader.ReadInt32();
		dmResponse.Stun = (EnumEntityStunType)_reader.ReadInt32();
		dmResponse.StunDuration = _reader.ReadSingle();
		dmResponse.MovementState = _reader.ReadInt32();
		dmResponse.Random = _reader.ReadSingle();
		dmResponse.ImpulseScale = _reader.ReadSingle();
	}

	public override void write(BinaryWriter _writer)
	{
		// The order here must match read exactly; base.write puts the type byte first, and Parse
		// consumes it before read runs.
		base.write(_writer);
		_writer.Write(entityId);
		_writer.Write((int)sourceType);
		_writer.Write(sourceEntityId);
		_writer.Write(dmResponse.Strength);
		_writer.Write(dmResponse.ModStrength);
		_writer.Write(dmResponse.Critical);
		_writer.Write(dmResponse.Fatal);
		_writer.Write(dmResponse.Dismember);
		_writer.Write(dmResponse.TurnIntoCrawler);
		_writer.Write(dmResponse.CrippleLegs);
		_writer.Write(dmResponse.PainHit);
		_writer.Write((int)dmResponse.HitBodyPart);
		_writer.Write((int)dmResponse.HitDirection);
		_writer.Write((int)dmResponse.ArmorSlot);
		_writer.Write((int)dmResponse.Stun);
		_writer.Write(dmResponse.StunDuration);
		_writer.Write(dmResponse.MovementState);
		_writer.Write(dmResponse.Random);
		_writer.Write(dmResponse.ImpulseScale);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// A missing world, an unknown id or an entity that is not an EntityAlive makes the package
		// do nothing.
		EntityAlive entity = _world != null ? _world.GetEntity(entityId) as EntityAlive : null;
		if (entity != null)
		{
			entity.ProcessDamageResponse(dmResponse);
		}
	}

	public override int GetLength()
	{
		return 60;
	}
}
