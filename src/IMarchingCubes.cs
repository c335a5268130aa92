/*
 * Builds voxel mesh geometry for one cell from the neighbouring blocks, a local position, an
 * offset, and sun and block light bytes, writing into the given VoxelMesh.
 */
using UnityEngine;

public interface IMarchingCubes
{
	void Polygonize(INeighborBlockCache _nBlocks, Vector3i _localPos, Vector3 _offsetPos, byte _sunLight, byte _blockLight, VoxelMesh _mesh);
}
