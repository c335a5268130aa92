// Stands in for the engine (UnityEngine): the shared random number generator.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random rng = new System.Random();

		private static float Next()
		{
			lock (rng)
			{
				return (float)rng.NextDouble();
			}
		}

		// In [0, 1], both ends included.
		public static float value
		{
			get
			{
				lock (rng)
				{
					return (float)(rng.Next(0x1000001) / (double)0x1000000);
				}
			}
		}

		// Both ends included.
		public static float Range(float _min, float _max)
		{
			return _min + (_max - _min) * value;
		}

		// _max excluded; an empty range gives _min, a reversed one a value in (_max, _min].
		public static int Range(int _min, int _max)
		{
			lock (rng)
			{
				return _max >= _min ? (_max == _min ? _min : rng.Next(_min, _max)) : _min - rng.Next(0, _min - _max);
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Next() * 2f * Mathf.PI;
				float radius = (float)Math.Sqrt(Next());
				return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				return onUnitSphere * (float)Math.Cbrt(Next());
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Next() * 2f - 1f;
				float angle = Next() * 2f * Mathf.PI;
				float r = (float)Math.Sqrt(1f - z * z);
				return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
			}
		}
	}
}
