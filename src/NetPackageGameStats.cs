/*
 * Snapshots GameStats into a byte array when built and sends it with a length prefix. The receiver
 * feeds the bytes to the single GameStats instance's Read.
 */
using System.IO;

/// <summary>
/// The server's game stats (those GameStats marks for the network), sent to the clients, which
/// take them over.
/// </summary>
public class NetPackageGameStats : NetPackage
{
	private byte[] data;

	public NetPackageGameStats()
	{
	}

	public NetPackageGameStats(GameStats _stats)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				_stats.Write(writer);
			}
			// ToArray is taken after the writer is disposed, which flushes it;
			// MemoryStream.ToArray still works on a closed stream.
			this.data = stream.ToArray();
		}
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.GameStats;
	}

	public override void read(BinaryReader _reader)
	{
		this.data = _reader.ReadBytes(_reader.ReadInt32());
	}

	public override void write(BinaryWriter _writer)
	{
		base.write(_writer);
		_writer.Write(this.data.Length);
		_writer.Write(this.data);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		using (BinaryReader reader = new BinaryReader(new MemoryStream(this.data)))
		{
			GameStats.Instance.Read(reader);
		}
	}

	public override int GetLength()
	{
		// Four bytes for the Int32 length prefix plus the bytes themselves.
		return 4 + this.data.Length;
	}
}
