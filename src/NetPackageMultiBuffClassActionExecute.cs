/*
 * Flattens a buff class action into ids, the class name and its hit parameters. The receiver
 * resolves the entity by id and the class by name, then runs MultiBuffClassAction.Execute with the
 * same values. If either lookup fails, nothing runs.
 */
using System.IO;

/// <summary>
/// Runs a buff class's action on an entity at the end that owns the entity (a client asks the
/// server; the server tells the client whose player it is).
/// </summary>
public class NetPackageMultiBuffClassActionExecute : NetPackage
{
	private int instigatorId;

	private int entityId;

	private string classId;

	private float chance;

	private bool debuff;

	private bool isCritical;

	private EnumBodyPartHit hitLocation;

	private string context;

	public NetPackageMultiBuffClassActionExecute()
	{
	}

	public NetPackageMultiBuffClassActionExecute(int _instigatorId, EntityAlive _entity, string _classId, float _chance, bool _debuff, bool _isCritical, EnumBodyPartHit _hitLocation, string _context)
	{
		instigatorId = _instigatorId;
		// Only the entity's id is kept, so the receiving end must know an entity with that id.
		entityId = _entity.entityId;
		classId = _classId;
		chance = _chance;
		debuff = _debuff;
		isCritical = _isCritical;
		hitLocation = _hitLocation;
		context = _context;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.MultiBuffClassActionExecute;
	}

	public override void read(BinaryReader _reader)
	{
		instigatorId = _reader.ReadInt32();
		entityId = _reader.ReadInt32();
		classId = _reader.ReadString();
		chance = _reader.ReadSingle();
		debuff = _reader.ReadBoolean();
		isCritical = _reader.ReadBoolean();
		hitLocation = (EnumBodyPartHit)_reader.ReadInt32();
		// A boolean flag precedes the context so that a null context can travel. read takes the
		// string only when the flag is true; BinaryWriter.Write(string) cannot write null.
		context = _reader.ReadBoolean() ? _reader.ReadString() : null;
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(instigatorId);
		_writer.Write(entityId);
		_writer.Write(classId);
		_writer.Write(chance);
		_writer.Write(debuff);
		_writer.Write(isCritical);
		_writer.Write((int)hitLocation);
		_writer.Write(context != null);
		if (context != null)
		{
			_writer.Write(context);
		}
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		EntityAlive entity = _world != null ? _world.GetEntity(entityId) as EntityAlive : null;
		// The class is looked up even when the entity is missing; both must resolve for Execute to
		// run.
		MultiBuffClass buffClass = MultiBuffClass.FindClass(classId);
		if (entity != null && buffClass != null)
		{
			MultiBuffClassAction.Execute(instigatorId, buffClass, entity, chance, debuff, isCritical, hitLocation, context);
		}
	}

	public override int GetLength()
	{
		return 40;
	}
}
