/*
 * Seeded 3D Perlin noise, about -1..1, from its own permutation table.
 */
public class PerlinNoise
{
	private TS_PerlinNoise noise;

	public PerlinNoise(int _seed)
	{
		noise = new TS_PerlinNoise(_seed);
	}

	public double Noise(double _x, double _y, double _z)
	{
		return noise.noise((float)_x, (float)_y, (float)_z);
	}
}
