/*
 * The world generator's random numbers: one sequence per seed, the same on every run.
 */
namespace RWG2.MathUtils
{
	public class RNG
	{
		private System.Random random;

		public RNG(int _seed)
		{
			random = new System.Random(_seed);
		}

		public static RNG RandomFromSeedOnPos(int _x, int _z, int _seed)
		{
			return new RNG(((_x * 73856093) ^ (_z * 19349663)) + _seed);
		}

		public double NextDouble()
		{
			return random.NextDouble();
		}

		/// <summary>
		/// From _min up to _max minus one; _min when the range is empty.
		/// </summary>
		public int NextInt(int _min, int _max)
		{
			return _max <= _min ? _min : random.Next(_min, _max);
		}
	}
}
