/*
 * Where a held item sits in the hand, per hold type: the gun joint's position and rotation offset
 * (from animation_delays.xml).
 */
using UnityEngine;

public class AnimationGunjointOffsetData
{
	public struct AnimationGunjointOffsets
	{
		public Vector3 position;

		public Vector3 rotation;
	}

	public static AnimationGunjointOffsets[] AnimationGunjointOffset;

	public static void InitStatic()
	{
		AnimationGunjointOffsetData.AnimationGunjointOffset = new AnimationGunjointOffsets[AnimationDelayData.cMaxHoldTypes];
	}
}
