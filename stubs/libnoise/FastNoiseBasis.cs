// Stands in for LibNoise's FastNoiseBasis: one octave of seeded gradient noise at frequency 1.
namespace LibNoise
{
	public class FastNoiseBasis : IModule
	{
		public int Seed;

		public FastNoiseBasis()
		{
		}

		public FastNoiseBasis(int _seed)
		{
			Seed = _seed;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			return libnoise.Noise.GradientCoherentNoise(_x, _y, _z, Seed);
		}
	}
}
