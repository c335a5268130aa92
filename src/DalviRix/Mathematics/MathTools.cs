/*
 * Plane geometry helpers of the Voronoi sweep.
 */
using System;

namespace DalviRix.Mathematics
{
	public static class MathTools
	{
		/// <summary>
		/// +1 when P0, P1, P2 turn counter-clockwise, -1 when clockwise; for collinear points -1 when
		/// P0 lies between them, else +1 if P2 is further than P1 and _plusOneOnZeroDegrees, else 0.
		/// </summary>
		public static int ccw(double _p0x, double _p0y, double _p1x, double _p1y, double _p2x, double _p2y, bool _plusOneOnZeroDegrees)
		{
			double dx1 = _p1x - _p0x;
			double dy1 = _p1y - _p0y;
			double dx2 = _p2x - _p0x;
			double dy2 = _p2y - _p0y;
			if (dx1 * dy2 > dy1 * dx2)
			{
				return 1;
			}
			if (dx1 * dy2 < dy1 * dx2)
			{
				return -1;
			}
			if (dx1 * dx2 < 0 || dy1 * dy2 < 0)
			{
				return -1;
			}
			if (dx1 * dx1 + dy1 * dy1 < dx2 * dx2 + dy2 * dy2 && _plusOneOnZeroDegrees)
			{
				return 1;
			}
			return 0;
		}

		public static double Dist(double _x1, double _y1, double _x2, double _y2)
		{
			return Math.Sqrt((_x2 - _x1) * (_x2 - _x1) + (_y2 - _y1) * (_y2 - _y1));
		}
	}
}
