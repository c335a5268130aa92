// Stands in for the engine (UnityEngine): 3D vector.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A float 3D vector with the same tolerant == and exact Equals as Vector2. The indexer maps 0,
	/// 1 and 2 to x, y and z and throws for any other index, and Normalize gives zero for a
	/// magnitude of 1e-5 or less.
	/// </summary>
	public struct Vector3 : IEquatable<Vector3>
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public Vector3(float _x, float _y)
		{
			x = _x;
			y = _y;
			z = 0f;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float this[int _index]
		{
			get { return _index == 0 ? x : (_index == 1 ? y : (_index == 2 ? z : throw new IndexOutOfRangeException())); }
			set
			{
				if (_index == 0) x = value;
				else if (_index == 1) y = value;
				else if (_index == 2) z = value;
				else throw new IndexOutOfRangeException();
			}
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized
		{
			get
			{
				Vector3 v = this;
				v.Normalize();
				return v;
			}
		}

		public void Normalize()
		{
			float m = magnitude;
			this = m > 1E-05f ? this / m : zero;
		}

		public static float Dot(Vector3 _a, Vector3 _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z; }
		public static Vector3 Cross(Vector3 _a, Vector3 _b) { return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x); }
		public static float SqrMagnitude(Vector3 _v) { return _v.sqrMagnitude; }
		public static Vector3 Min(Vector3 _a, Vector3 _b) { return new Vector3(Math.Min(_a.x, _b.x), Math.Min(_a.y, _b.y), Math.Min(_a.z, _b.z)); }
		public static Vector3 Max(Vector3 _a, Vector3 _b) { return new Vector3(Math.Max(_a.x, _b.x), Math.Max(_a.y, _b.y), Math.Max(_a.z, _b.z)); }

		public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
		public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
		public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
		public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator *(float _d, Vector3 _a) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }
		public static bool operator ==(Vector3 _a, Vector3 _b) { return (_a - _b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }

		public bool Equals(Vector3 _other) { return x.Equals(_other.x) && y.Equals(_other.y) && z.Equals(_other.z); }
		public override bool Equals(object _other) { return _other is Vector3 v && Equals(v); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		public override string ToString() { return ToString("F1"); }

		public string ToString(string _format)
		{
			return "(" + x.ToString(_format, CultureInfo.InvariantCulture) + ", " + y.ToString(_format, CultureInfo.InvariantCulture) + ", " + z.ToString(_format, CultureInfo.InvariantCulture) + ")";
		}
	}
}
