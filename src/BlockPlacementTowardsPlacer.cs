/*
 * Turns the block so its front faces the placer: rotation 0 when the placer stands mostly on +z,
 * 1 on +x, 2 on -z and 3 on -x.
 */
using UnityEngine;

public class BlockPlacementTowardsPlacer : BlockPlacement
{
	public override Result OnPlaceBlock(WorldBase _world, BlockValue _blockValue, HitInfoDetails _hitInfo, Vector3 _entityPos)
	{
		Result result = new Result(_blockValue, _hitInfo);
		result.blockValue.rotation = this.LimitRotation(_blockValue, this.GetRotationTowards(_hitInfo.pos, _entityPos));
		return result;
	}

	protected virtual byte GetRotationTowards(Vector3 _blockPos, Vector3 _entityPos)
	{
		float x = _entityPos.x - _blockPos.x;
		float z = _entityPos.z - _blockPos.z;
		if (Mathf.Abs(z) >= Mathf.Abs(x))
		{
			return (byte)((z > 0f) ? 0 : 2);
		}
		return (byte)((x > 0f) ? 1 : 3);
	}
}
