// Stands in for LibNoise's RidgedMultifractal: ridged multifractal noise (sharp ridges), from Frequency, Lacunarity, OctaveCount and Seed.
namespace LibNoise
{
	public class RidgedMultifractal : IModule
	{
		public double Frequency = 1;
		public double Lacunarity = 2;
		public int OctaveCount = 6;
		public int Seed;

		public RidgedMultifractal()
		{
		}

		public RidgedMultifractal(int _seed)
		{
			Seed = _seed;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			return libnoise.Generator.Fractal.Ridged(_x, _y, _z, Frequency, Lacunarity, OctaveCount, Seed);
		}
	}
}
