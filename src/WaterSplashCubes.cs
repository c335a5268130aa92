/*
 * The water splash particles: the share of them that is made, from none (0) to all (1), as the
 * graphics options set it.
 */
public static class WaterSplashCubes
{
	public static float particleLimiter = 1f;
}
