/*
 * Where a ray hit: the point, the block and its face, the block's value, the chunk cluster and
 * the squared distance from the ray's start.
 */
using UnityEngine;

public class HitInfoDetails
{
	public Vector3 pos;

	public Vector3i blockPos;

	public BlockFace blockFace = BlockFace.None;

	public BlockValue blockValue;

	public int clrIdx;

	public float distanceSq;

	public HitInfoDetails Clone()
	{
		return (HitInfoDetails)this.MemberwiseClone();
	}
}
