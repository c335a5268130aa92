/*
 * Tells the receiver to remove one chunk, identified by a 64-bit key and sent on channel 1.
 * ProcessPackage forwards the key to the connection callback's RemoveChunk when a world exists.
 */
using System.IO;

public class NetPackageChunkRemove : NetPackage
{
    public override int Channel
    {
        get
        {
            return 1;
        }
    }

    private long chunk_key;

    public NetPackageChunkRemove()
    {
    }

    public NetPackageChunkRemove(long _chunkKey)
    {
        chunk_key = _chunkKey;
    }

    public override NetPackageType GetPackageId()
    {
        return NetPackageType.ChunkRemove;
    }

    public override void read(BinaryReader _reader)
    {
        // The key is a full Int64, eight bytes on the wire, matching write.
        chunk_key = _reader.ReadInt64();
    }

    public override void write(BinaryWriter _writer)
    {
        base.write(_writer);
        _writer.Write(chunk_key);
    }

    public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }
        _netConnectionCallback.RemoveChunk(chunk_key);
    }

    public override int GetLength()
    {
        return 4;
    }
}
