/*
 * A mesh of the external models atlas, read from the atlas' metadata: vertex count, vertices,
 * then triangle index count and indices.
 */
using System.IO;
using UnityEngine;

public class VoxelMeshExt3dModel : VoxelMesh
{
	public VoxelMeshExt3dModel(int _meshIndex) : base(_meshIndex)
	{
	}

	public void Read(BinaryReader _br)
	{
		this.ClearMesh();
		int count = (int)_br.ReadUInt32();
		for (int i = 0; i < count; i++)
		{
			this.vertices.Add(new Vector3(_br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle()));
			this.colors.Add(Color.white);
		}
		count = (int)_br.ReadUInt32();
		for (int i = 0; i < count; i++)
		{
			this.triangles.Add(_br.ReadInt32());
		}
	}
}
