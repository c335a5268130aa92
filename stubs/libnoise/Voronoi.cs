// Stands in for LibNoise's Voronoi: cells around one point per unit cube, placed by a hash of the seed; each cell has its own value.
using System;

namespace LibNoise
{
	public class Voronoi : IModule
	{
		public double Frequency = 1;
		public double Displacement = 1;
		public bool DistanceEnabled;
		public int Seed;

		public Voronoi()
		{
		}

		public Voronoi(int _seed)
		{
			Seed = _seed;
		}

		/// <summary>
		/// Displacement times the value of the cell whose point is nearest; with DistanceEnabled the
		/// distance to that point is added, so values rise towards the cell edges.
		/// </summary>
		public double GetValue(double _x, double _y, double _z)
		{
			_x *= Frequency;
			_y *= Frequency;
			_z *= Frequency;
			int xi = (int)Math.Floor(_x);
			int yi = (int)Math.Floor(_y);
			int zi = (int)Math.Floor(_z);
			double best = double.MaxValue;
			double px = 0, py = 0, pz = 0;
			int cx = 0, cy = 0, cz = 0;
			for (int z = zi - 2; z <= zi + 2; z++)
			{
				for (int y = yi - 2; y <= yi + 2; y++)
				{
					for (int x = xi - 2; x <= xi + 2; x++)
					{
						// The cell's point lies inside its unit cube, at offsets hashed from the seed.
						double ox = x + (libnoise.Noise.ValueNoise(x, y, z, Seed) + 1) * 0.5;
						double oy = y + (libnoise.Noise.ValueNoise(x, y, z, Seed + 1) + 1) * 0.5;
						double oz = z + (libnoise.Noise.ValueNoise(x, y, z, Seed + 2) + 1) * 0.5;
						double d = (ox - _x) * (ox - _x) + (oy - _y) * (oy - _y) + (oz - _z) * (oz - _z);
						if (d < best)
						{
							best = d;
							px = ox;
							py = oy;
							pz = oz;
							cx = x;
							cy = y;
							cz = z;
						}
					}
				}
			}
			double value = 0;
			if (DistanceEnabled)
			{
				value = Math.Sqrt((px - _x) * (px - _x) + (py - _y) * (py - _y) + (pz - _z) * (pz - _z)) * Math.Sqrt(3) - 1;
			}
			return value + Displacement * libnoise.Noise.ValueNoise(cx, cy, cz, Seed + 3);
		}
	}
}
