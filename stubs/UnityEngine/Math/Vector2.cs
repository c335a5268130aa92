// Stands in for the engine (UnityEngine): 2D vector.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A float 2D vector whose == allows a squared distance under about 1e-10 while Equals compares
	/// exactly. Normalize turns a vector of length 1e-5 or less into zero, and the implicit
	/// conversions to and from Vector3 drop z or set it to zero.
	/// </summary>
	public struct Vector2 : IEquatable<Vector2>
	{
		public float x;
		public float y;

		public Vector2(float _x, float _y)
		{
			x = _x;
			y = _y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 down { get { return new Vector2(0f, -1f); } }
		public static Vector2 left { get { return new Vector2(-1f, 0f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public Vector2 normalized
		{
			get
			{
				Vector2 v = this;
				v.Normalize();
				return v;
			}
		}

		public void Normalize()
		{
			float m = magnitude;
			this = m > 1E-05f ? this / m : zero;
		}

		public void Scale(Vector2 _scale)
		{
			x *= _scale.x;
			y *= _scale.y;
		}

		public static float Dot(Vector2 _a, Vector2 _b) { return _a.x * _b.x + _a.y * _b.y; }
		public static float Distance(Vector2 _a, Vector2 _b) { return (_a - _b).magnitude; }

		public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
		public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
		public static Vector2 operator -(Vector2 _a) { return new Vector2(-_a.x, -_a.y); }
		public static Vector2 operator *(Vector2 _a, Vector2 _b) { return new Vector2(_a.x * _b.x, _a.y * _b.y); }
		public static Vector2 operator /(Vector2 _a, Vector2 _b) { return new Vector2(_a.x / _b.x, _a.y / _b.y); }
		public static Vector2 operator *(Vector2 _a, float _d) { return new Vector2(_a.x * _d, _a.y * _d); }
		public static Vector2 operator *(float _d, Vector2 _a) { return new Vector2(_a.x * _d, _a.y * _d); }
		public static Vector2 operator /(Vector2 _a, float _d) { return new Vector2(_a.x / _d, _a.y / _d); }
		public static bool operator ==(Vector2 _a, Vector2 _b) { return (_a - _b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }

		public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }
		public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }

		public bool Equals(Vector2 _other) { return x.Equals(_other.x) && y.Equals(_other.y); }
		public override bool Equals(object _other) { return _other is Vector2 v && Equals(v); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

		public override string ToString() { return ToString("F1"); }

		public string ToString(string _format)
		{
			return "(" + x.ToString(_format, CultureInfo.InvariantCulture) + ", " + y.ToString(_format, CultureInfo.InvariantCulture) + ")";
		}
	}
}
