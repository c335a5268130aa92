/*
 * When a held item's action hits during its animation, per hold type: the ray cast delay while
 * standing and while moving (from animation_delays.xml).
 */
public class AnimationDelayData
{
	public struct AnimationDelays
	{
		public float RayCast;

		public float RayCastMoving;
	}

	public const int cMaxHoldTypes = 64;

	public static AnimationDelays[] AnimationDelay;

	public static void InitStatic()
	{
		AnimationDelayData.AnimationDelay = new AnimationDelays[cMaxHoldTypes];
	}

	public static void Cleanup()
	{
		AnimationDelayData.AnimationDelay = null;
	}
}
