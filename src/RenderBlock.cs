/*
 * Declares a static hook taking a block, draw position, neighbour access, sunlight and blocklight
 * bytes and a target voxel mesh.
 */
using UnityEngine;

public class RenderBlock
{
    public static void renderBlock(Block _block, Vector3 _drawPos, IBlockAccess _blockAccess, Vector3i _blockPos, byte _sunlight, byte _blocklight, VoxelMesh _mesh)
    {
    }
}
