// Stands in for LibNoise's FastBillow: billowy noise: octaves folded to rounded lumps, from Frequency, Lacunarity, Persistence, OctaveCount and Seed.
namespace LibNoise
{
	public class FastBillow : IModule
	{
		public double Frequency = 1;
		public double Lacunarity = 2;
		public double Persistence = 0.5;
		public int OctaveCount = 6;
		public int Seed;

		public FastBillow()
		{
		}

		public FastBillow(int _seed)
		{
			Seed = _seed;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			return libnoise.Generator.Fractal.Billow(_x, _y, _z, Frequency, Lacunarity, Persistence, OctaveCount, Seed);
		}
	}
}
