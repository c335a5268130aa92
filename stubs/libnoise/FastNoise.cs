// Stands in for LibNoise's FastNoise: Perlin noise: a sum of gradient-noise octaves, from Frequency, Lacunarity, Persistence, OctaveCount and Seed.
namespace LibNoise
{
	public class FastNoise : IModule
	{
		public double Frequency = 1;
		public double Lacunarity = 2;
		public double Persistence = 0.5;
		public int OctaveCount = 6;
		public int Seed;

		public FastNoise()
		{
		}

		public FastNoise(int _seed)
		{
			Seed = _seed;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			return libnoise.Generator.Fractal.Perlin(_x, _y, _z, Frequency, Lacunarity, Persistence, OctaveCount, Seed);
		}
	}
}
