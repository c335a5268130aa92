/*
 * The form of a block: whether it is terrain, how it is turned by its rotation, its bounds and how
 * it looks in a preview. This shape is a plain cube.
 */
using UnityEngine;

public class BlockShape
{
	public bool IsOmitTerrainSnappingUp;

	public virtual bool IsTerrain()
	{
		return false;
	}

	/// <summary>
	/// Rotations 0 to 3 turn the block a quarter at a time about the up axis.
	/// </summary>
	public virtual Quaternion GetRotation(BlockValue _blockValue)
	{
		return Quaternion.AngleAxis(90f * (_blockValue.rotation & 3), Vector3.up);
	}

	public virtual Bounds[] GetBounds(BlockValue _blockValue)
	{
		return new Bounds[] { new Bounds(new Vector3(0.5f, 0.5f, 0.5f), Vector3.one) };
	}

	public virtual Vector3 GetPreviewPosition()
	{
		return Vector3.zero;
	}

	public virtual Quaternion GetPreviewRotation()
	{
		return Quaternion.AngleAxis(45f, Vector3.up);
	}

	/// <summary>
	/// Adds the block with all faces to the meshes of its kinds.
	/// </summary>
	public virtual void renderFull(BlockValue _blockValue, Vector3 _drawPos, IBlockAccess _blockAccess, LightingAround _lighting, VoxelMesh[] _meshes)
	{
		_meshes[0].AddCube(_drawPos, _lighting[LightingAround.Pos.Middle].ToColor());
	}
}
