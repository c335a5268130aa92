/*
 * Decides the block value (rotation) and position a block is placed with when a player puts it at
 * a hit; this base places it as it is, with its rotation limited to what the block allows.
 */
using UnityEngine;

public class BlockPlacement
{
	public class Result
	{
		public BlockValue blockValue;

		public int clrIdx;

		public Vector3i blockPos;

		public Vector3 pos;

		public Result(BlockValue _blockValue, HitInfoDetails _hitInfo)
		{
			this.blockValue = _blockValue;
			this.clrIdx = _hitInfo.clrIdx;
			this.blockPos = _hitInfo.blockPos;
			this.pos = _hitInfo.pos;
		}
	}

	public virtual Result OnPlaceBlock(WorldBase _world, BlockValue _blockValue, HitInfoDetails _hitInfo, Vector3 _entityPos)
	{
		Result result = new Result(_blockValue, _hitInfo);
		result.blockValue.rotation = this.LimitRotation(_blockValue, _blockValue.rotation);
		return result;
	}

	public virtual byte LimitRotation(BlockValue _bv, byte _rotation)
	{
		return _rotation;
	}
}
