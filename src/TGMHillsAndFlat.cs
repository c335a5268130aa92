/*
 * Rolling hills that flatten out into plains where a slow noise is low.
 */
public class TGMHillsAndFlat : TGMAbstract
{
	private TS_PerlinNoise hills;
	private TS_PerlinNoise flats;

	/// <summary>
	/// Seed-0 noise lets GetValue work before SetSeed; IsSeedSet stays false until SetSeed runs.
	/// </summary>
	public TGMHillsAndFlat()
	{
		createNoise(0);
	}

	public override void SetSeed(int _seed)
	{
		createNoise(_seed);
		IsSeedSet = true;
	}

	private void createNoise(int _seed)
	{
		hills = new TS_PerlinNoise(_seed);
		hills.setOctaves(4);
		flats = new TS_PerlinNoise(_seed + 1);
		flats.setOctaves(2);
	}

	public override float GetValue(float _x, float _z, float _biomeIntens)
	{
		float hill = (hills.fBm(_x * 4f, 0f, _z * 4f) + 1f) * 20f;
		// The flat factor is 0 where the slow noise is at or below -0.25 and 1 at or above 0.25,
		// so plains come out at height 0.
		float flat = TeraMath.clamp(flats.fBm(_x, 0f, _z) * 2f + 0.5f);
		return hill * flat * _biomeIntens;
	}
}
