using System;
using System.IO;

/// <summary>
/// A message between server and clients. Each kind writes its NetPackageType byte (base.write)
/// and its fields; the receiving end builds the kind that byte names and reads the fields back.
/// </summary>
public abstract class NetPackage
{
	// One constructor per package kind, indexed by its NetPackageType; filled on first use.
	private static Func<NetPackage>[] kinds;

	// The client the package came from (null on a client, where it came from the server).
	public ClientInfo Sender;

	public virtual int Channel
	{
		get
		{
			return 0;
		}
	}

	public virtual bool Compress
	{
		get
		{
			return false;
		}
	}

	public abstract NetPackageType GetPackageId();

	public abstract void read(BinaryReader _reader);

	public virtual void write(BinaryWriter _writer)
	{
		_writer.Write((byte)GetPackageId());
	}

	public abstract void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback);

	public abstract int GetLength();

	public virtual NetPackageDirection GetPackageDirection()
	{
		return NetPackageDirection.Both;
	}

	public static NetPackage Parse(BinaryReader _reader, ClientInfo _sender)
	{
		byte id = _reader.ReadByte();
		Func<NetPackage> create = id < getKinds().Length ? getKinds()[id] : null;
		if (create == null)
		{
			throw new IOException("Unknown package type " + id);
		}
		NetPackage package = create();
		package.Sender = _sender;
		package.read(_reader);
		return package;
	}

	private static Func<NetPackage>[] getKinds()
	{
		if (kinds == null)
		{
			Func<NetPackage>[] found = new Func<NetPackage>[(int)NetPackageType.Last];
			foreach (Type type in typeof(NetPackage).Assembly.GetTypes())
			{
				if (type.IsSubclassOf(typeof(NetPackage)) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
				{
					Type kind = type;
					Func<NetPackage> create = () => (NetPackage)Activator.CreateInstance(kind);
					found[(int)create().GetPackageId()] = create;
				}
			}
			kinds = found;
		}
		return kinds;
	}
}
