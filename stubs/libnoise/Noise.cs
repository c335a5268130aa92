// Stands in for the libnoise package's basis (namespace libnoise): seeded gradient and value noise that the LibNoise modules sum.
using System;

namespace libnoise
{
	public static class Noise
	{
		// The twelve edge directions of a cube; a lattice point's hash picks one as its gradient.
		static readonly int[] gradX = { 1, -1, 1, -1, 1, -1, 1, -1, 0, 0, 0, 0 };
		static readonly int[] gradY = { 1, 1, -1, -1, 0, 0, 0, 0, 1, -1, 1, -1 };
		static readonly int[] gradZ = { 0, 0, 0, 0, 1, 1, -1, -1, 1, 1, -1, -1 };

		/// <summary>
		/// Mixes a lattice point and a seed into 32 well spread bits.
		/// </summary>
		public static uint Hash(int _x, int _y, int _z, int _seed)
		{
			uint h = (uint)_seed * 0x27d4eb2dU;
			h ^= (uint)_x * 0x8da6b343U;
			h ^= (uint)_y * 0xd8163841U;
			h ^= (uint)_z * 0xcb1ab31fU;
			h ^= h >> 15;
			h *= 0x2c1b3c6dU;
			h ^= h >> 12;
			h *= 0x297a2d39U;
			h ^= h >> 15;
			return h;
		}

		/// <summary>
		/// A value in [-1, 1] fixed by the lattice point and the seed.
		/// </summary>
		public static double ValueNoise(int _x, int _y, int _z, int _seed)
		{
			return 1.0 - Hash(_x, _y, _z, _seed) / 2147483647.5;
		}

		static double Gradient(int _ix, int _iy, int _iz, double _dx, double _dy, double _dz, int _seed)
		{
			int g = (int)(Hash(_ix, _iy, _iz, _seed) % 12);
			return gradX[g] * _dx + gradY[g] * _dy + gradZ[g] * _dz;
		}

		static double SCurve(double _t)
		{
			return _t * _t * _t * (_t * (_t * 6 - 15) + 10);
		}

		static double Lerp(double _a, double _b, double _t)
		{
			return _a + (_b - _a) * _t;
		}

		/// <summary>
		/// Coherent gradient noise: 0 on every lattice point, smooth in between, about [-1, 1].
		/// </summary>
		public static double GradientCoherentNoise(double _x, double _y, double _z, int _seed)
		{
			int x0 = (int)Math.Floor(_x);
			int y0 = (int)Math.Floor(_y);
			int z0 = (int)Math.Floor(_z);
			double dx = _x - x0;
			double dy = _y - y0;
			double dz = _z - z0;
			double sx = SCurve(dx);
			double sy = SCurve(dy);
			double sz = SCurve(dz);

			double n000 = Gradient(x0, y0, z0, dx, dy, dz, _seed);
			double n100 = Gradient(x0 + 1, y0, z0, dx - 1, dy, dz, _seed);
			double n010 = Gradient(x0, y0 + 1, z0, dx, dy - 1, dz, _seed);
			double n110 = Gradient(x0 + 1, y0 + 1, z0, dx - 1, dy - 1, dz, _seed);
			double n001 = Gradient(x0, y0, z0 + 1, dx, dy, dz - 1, _seed);
			double n101 = Gradient(x0 + 1, y0, z0 + 1, dx - 1, dy, dz - 1, _seed);
			double n011 = Gradient(x0, y0 + 1, z0 + 1, dx, dy - 1, dz - 1, _seed);
			double n111 = Gradient(x0 + 1, y0 + 1, z0 + 1, dx - 1, dy - 1, dz - 1, _seed);

			double y0z0 = Lerp(n000, n100, sx);
			double y1z0 = Lerp(n010, n110, sx);
			double y0z1 = Lerp(n001, n101, sx);
			double y1z1 = Lerp(n011, n111, sx);
			return Lerp(Lerp(y0z0, y1z0, sy), Lerp(y0z1, y1z1, sy), sz);
		}
	}
}
