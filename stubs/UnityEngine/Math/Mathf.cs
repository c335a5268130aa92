// Stands in for the engine (UnityEngine): float math helpers.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float _f) { return (float)Math.Sin(_f); }
		public static float Cos(float _f) { return (float)Math.Cos(_f); }
		public static float Atan2(float _y, float _x) { return (float)Math.Atan2(_y, _x); }
		public static float Sqrt(float _f) { return (float)Math.Sqrt(_f); }
		public static float Pow(float _f, float _p) { return (float)Math.Pow(_f, _p); }
		public static float Abs(float _f) { return Math.Abs(_f); }
		public static int Abs(int _i) { return Math.Abs(_i); }
		public static float Floor(float _f) { return (float)Math.Floor(_f); }
		public static float Ceil(float _f) { return (float)Math.Ceiling(_f); }
		public static float Round(float _f) { return (float)Math.Round(_f); }
		public static int FloorToInt(float _f) { return (int)Math.Floor(_f); }
		public static int CeilToInt(float _f) { return (int)Math.Ceiling(_f); }
		public static int RoundToInt(float _f) { return (int)Math.Round(_f); }
		public static float Sign(float _f) { return _f >= 0f ? 1f : -1f; }

		public static float Min(float _a, float _b) { return _a < _b ? _a : _b; }
		public static int Min(int _a, int _b) { return _a < _b ? _a : _b; }
		public static float Max(float _a, float _b) { return _a > _b ? _a : _b; }
		public static int Max(int _a, int _b) { return _a > _b ? _a : _b; }

		public static float Max(params float[] _values)
		{
			if (_values.Length == 0)
			{
				return 0f;
			}
			float result = _values[0];
			for (int i = 1; i < _values.Length; i++)
			{
				if (_values[i] > result)
				{
					result = _values[i];
				}
			}
			return result;
		}

		public static float Clamp(float _value, float _min, float _max)
		{
			return _value < _min ? _min : (_value > _max ? _max : _value);
		}

		public static int Clamp(int _value, int _min, int _max)
		{
			return _value < _min ? _min : (_value > _max ? _max : _value);
		}

		public static float Clamp01(float _value)
		{
			return _value < 0f ? 0f : (_value > 1f ? 1f : _value);
		}

		public static float Lerp(float _a, float _b, float _t)
		{
			return _a + (_b - _a) * Clamp01(_t);
		}
	}
}
