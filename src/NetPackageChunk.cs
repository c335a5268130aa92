/*
 * Sends one Chunk on channel 1 with compression on, as its cluster index in one byte followed by
 * the chunk's own serialized data. On the sending side the chunk is flagged as in-progress
 * networking until write runs or the package is finalized. On the receiving side a chunk is taken
 * from the pool and read into. ProcessPackage then either hands it to the matching cluster or
 * frees it back to the pool.
 */
using System.IO;

public class NetPackageChunk : NetPackage
{
    public override int Channel
    {
        get
        {
            return 1;
        }
    }

    public override bool Compress
    {
        get
        {
            return true;
        }
    }

    private Chunk _chunk;

    public NetPackageChunk()
    {
        
    }

    public NetPackageChunk(Chunk _chunk)
    {
        this._chunk = _chunk;
        // The flag stays set until write or the finalizer clears it.
        this._chunk.InProgressNetworking = true;
    }

    /// <summary>
    /// Clears the flag if the package is collected before write ever ran.
    /// </summary>
    ~NetPackageChunk()
    {
        if (this._chunk != null)
        {
            this._chunk.InProgressNetworking = false;
            this._chunk = null;
        }
    }

    public override NetPackageType GetPackageId()
    {
        return NetPackageType.Chunk;
    }

    public override void read(BinaryReader _reader)
    {
        // The cluster index is a single byte on the wire, range 0-255, matching the byte cast in
        // write.
        byte clusterIdx = _reader.ReadByte();
        if (this._chunk == null)
        {
            // Only allocates from the pool when no chunk is held yet.
            this._chunk = MemoryPools.PoolChunks.AllocSync(true);
        }

        this._chunk.read(_reader, uint.MaxValue);
        this._chunk.ClrIdx = clusterIdx;
    }

    public override void write(BinaryWriter _writer)
    {
        base.write(_writer);
        _writer.Write((byte)this._chunk.ClrIdx);
        this._chunk.write(_writer);
        this._chunk.InProgressNetworking = false;
        // Dropping the reference ends this package's hold on the chunk, so a second write would
        // find it null.
        this._chunk = null;
    }

    public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            if (this._chunk != null)
            {
                MemoryPools.PoolChunks.FreeSync(this._chunk);
                this._chunk = null;
            }
            return;
        }

        this._chunk.NeedsRegeneration = true;
		ChunkCluster chunkCluster = _world.ChunkClusters[this._chunk.ClrIdx];
		if (chunkCluster == null)
		{
            Log.Error(this.GetType().Name + ": cluster index " + this._chunk.ClrIdx + " not found");
            MemoryPools.PoolChunks.FreeSync(this._chunk);
            this._chunk = null;
			return;
		}
		// A chunk whose key already exists in the cluster is freed rather than added, so an
		// existing chunk is never replaced.
		if (chunkCluster.GetChunkSync(this._chunk.Key) != null)
		{
            Log.Error(this.GetType().Name + ": chunk " + this._chunk + " already there!");
            MemoryPools.PoolChunks.FreeSync(this._chunk);
            this._chunk = null;
			return;
		}

		bool added = chunkCluster.AddChunkSync(this._chunk);
        // Ownership passes to the cluster here, so the package must not free the chunk afterwards.
        this._chunk = null;
    }

    public override int GetLength()
    {
        return 60000;
    }
}
