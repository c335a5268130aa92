// Stands in for LibNoise's FastTurbulence: reads its source module at a point pushed about by three Perlin fields (Frequency, Power, Roughness, Seed).
namespace LibNoise
{
	public class FastTurbulence : IModule
	{
		public IModule SourceModule;
		public double Frequency = 1;
		public double Power = 1;
		public int Roughness = 3;
		public int Seed;

		public FastTurbulence()
		{
		}

		public FastTurbulence(IModule _source)
		{
			SourceModule = _source;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			// Each axis reads its own field at an offset point, so the three pushes differ.
			double dx = libnoise.Generator.Fractal.Perlin(_x + 0.1894, _y + 0.9937, _z + 0.4782, Frequency, 2, 0.5, Roughness, Seed);
			double dy = libnoise.Generator.Fractal.Perlin(_x + 0.8271, _y + 0.2515, _z + 0.6683, Frequency, 2, 0.5, Roughness, Seed + 1);
			double dz = libnoise.Generator.Fractal.Perlin(_x + 0.3559, _y + 0.5046, _z + 0.1322, Frequency, 2, 0.5, Roughness, Seed + 2);
			return SourceModule.GetValue(_x + dx * Power, _y + dy * Power, _z + dz * Power);
		}
	}
}
