/*
 * Turns the block so its back faces the placer.
 */
using UnityEngine;

public class BlockPlacementTowardsPlacerInverted : BlockPlacementTowardsPlacer
{
	protected override byte GetRotationTowards(Vector3 _blockPos, Vector3 _entityPos)
	{
		return (byte)((base.GetRotationTowards(_blockPos, _entityPos) + 2) & 3);
	}
}
