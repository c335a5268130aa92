/*
 * Describes a chunk cluster so the receiver can set it up: index, name, block size, layer mapping
 * id, chunk bounds, edit mode, parent transform name, position and rotation. The constructor
 * copies these from a ChunkCluster. write and read must keep exactly the same field order and
 * widths. ProcessPackage passes everything to the connection callback's ChunkClusterInfo when a
 * world exists.
 */
using System.IO;
using UnityEngine;

public class NetPackageChunkClusterInfo : NetPackage
{
    private int blockSize;

    private int clusterIdx;

    private string name;

    private int layerMappingId;

    private Vector2i chunkMinPos;

    private Vector2i chunkMaxPos;

    private bool isEditMode;

    private string parentTransformName;

    private Vector3 position;

    private Quaternion rotation;

    public NetPackageChunkClusterInfo()
    {
       
    }

    public NetPackageChunkClusterInfo(ChunkCluster _chunkCluster)
    {
        this.clusterIdx = _chunkCluster.ClusterIdx;
        this.name = _chunkCluster.Name;
        this.blockSize = _chunkCluster.BlockSize;
        this.layerMappingId = _chunkCluster.LayerMappingId;
        this.chunkMinPos = _chunkCluster.ChunkMinPos;
        this.chunkMaxPos = _chunkCluster.ChunkMaxPos;
        // Edit mode is the inverse of IsFixedSize, so a fixed-size cluster is sent as not in edit
        // mode.
        this.isEditMode = !_chunkCluster.IsFixedSize;
        // Requires the cluster to have a ParentTransform; only its name is sent.
        this.parentTransformName = _chunkCluster.ParentTransform.name;
        this.position = _chunkCluster.Position;
        this.rotation = _chunkCluster.Rotation;
    }

    public override NetPackageType GetPackageId()
    {
        return NetPackageType.ChunkClusterInfo;
    }

    public override void read(BinaryReader _br)
    {
        // Index and block size travel as unsigned 16-bit values and the layer mapping id as one
        // byte, matching the casts in write, so they must lie in 0-65535 and 0-255.
        this.clusterIdx = _br.ReadUInt16();
        this.name = _br.ReadString();
        this.blockSize = _br.ReadUInt16();
        this.layerMappingId = _br.ReadByte();
        // Each bound is two Int32 values, x then y.
        this.chunkMinPos = new Vector2i(_br.ReadInt32(), _br.ReadInt32());
        this.chunkMaxPos = new Vector2i(_br.ReadInt32(), _br.ReadInt32());
        this.isEditMode = _br.ReadBoolean();
        this.parentTransformName = _br.ReadString();
        // Vector3 and Quaternion go through NetworkUtils helpers on both sides so their layouts
        // agree.
        this.position = NetworkUtils.ReadVector3(_br);
        this.rotation = NetworkUtils.ReadQuaterion(_br);
    }

    public override void write(BinaryWriter _bw)
    {
        base.write(_bw);
        _bw.Write((ushort)this.clusterIdx);
        _bw.Write(this.name);
        _bw.Write((ushort)this.blockSize);
        _bw.Write((byte)this.layerMappingId);
        _bw.Write(this.chunkMinPos.x);
        _bw.Write(this.chunkMinPos.y);
        _bw.Write(this.chunkMaxPos.x);
        _bw.Write(this.chunkMaxPos.y);
        _bw.Write(this.isEditMode);
        _bw.Write(this.parentTransformName);
        NetworkUtils.Write(_bw, this.position);
        NetworkUtils.Write(_bw, this.rotation);
    }

    public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }
        _netConnectionCallback.ChunkClusterInfo(name, clusterIdx, blockSize, layerMappingId, isEditMode, chunkMinPos, chunkMaxPos, parentTransformName, position, rotation);
    }

    public override int GetLength()
    {
        return 40;
    }
}
