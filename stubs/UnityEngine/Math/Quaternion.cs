// Stands in for the engine (UnityEngine): rotation quaternion.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float _x, float _y, float _z, float _w)
		{
			x = _x;
			y = _y;
			z = _z;
			w = _w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Rotates around z, then x, then y (degrees), as the engine applies Euler angles.
		public static Quaternion Euler(float _x, float _y, float _z)
		{
			return AngleAxis(_y, Vector3.up) * AngleAxis(_x, Vector3.right) * AngleAxis(_z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 _euler)
		{
			return Euler(_euler.x, _euler.y, _euler.z);
		}

		public Vector3 eulerAngles
		{
			get
			{
				// The rotation matrix is Ry*Rx*Rz: m12 = -sin(x), m02/m22 give y, m10/m11 give z.
				double m00 = 1.0 - 2.0 * ((double)y * y + (double)z * z);
				double m02 = 2.0 * ((double)x * z + (double)y * w);
				double m10 = 2.0 * ((double)x * y + (double)z * w);
				double m11 = 1.0 - 2.0 * ((double)x * x + (double)z * z);
				double m12 = 2.0 * ((double)y * z - (double)x * w);
				double m20 = 2.0 * ((double)x * z - (double)y * w);
				double m22 = 1.0 - 2.0 * ((double)x * x + (double)y * y);
				double cx = Math.Sqrt(m10 * m10 + m11 * m11);
				double ex = Math.Atan2(-m12, cx);
				double ey, ez;
				if (cx > 1E-05)
				{
					ey = Math.Atan2(m02, m22);
					ez = Math.Atan2(m10, m11);
				}
				else
				{
					ey = Math.Atan2(-m20, m00);
					ez = 0.0;
				}
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
			set
			{
				this = Euler(value);
			}
		}

		// Radians to degrees in [0, 360).
		private static float Wrap(double _radians)
		{
			float d = (float)(_radians * (180.0 / Math.PI) % 360.0);
			if (d < 0f)
			{
				d += 360f;
			}
			return d >= 360f || d == 0f ? 0f : d;
		}

		public static Quaternion AngleAxis(float _angle, Vector3 _axis)
		{
			Vector3 n = _axis.normalized;
			double h = _angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		public static Quaternion LookRotation(Vector3 _forward)
		{
			return LookRotation(_forward, Vector3.up);
		}

		public static Quaternion LookRotation(Vector3 _forward, Vector3 _upwards)
		{
			Vector3 f = _forward.normalized;
			// A zero forward gives identity, as in Unity, but Unity also logs "Look rotation
			// viewing vector is zero", which this stub does not.
			if (f.sqrMagnitude < 1E-10f)
			{
				return identity;
			}
			Vector3 r = Vector3.Cross(_upwards, f);
			if (r.sqrMagnitude < 1E-10f)
			{
				return FromToRotation(Vector3.forward, f);
			}
			r.Normalize();
			return FromBasis(r, Vector3.Cross(f, r), f);
		}

		public static Quaternion FromToRotation(Vector3 _from, Vector3 _to)
		{
			Vector3 a = _from.normalized;
			Vector3 b = _to.normalized;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1E-06f)
				{
					axis = Vector3.Cross(Vector3.up, a);
				}
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		// The rotation whose matrix has the given columns.
		private static Quaternion FromBasis(Vector3 _r, Vector3 _u, Vector3 _f)
		{
			float trace = _r.x + _u.y + _f.z;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((_u.z - _f.y) / s, (_f.x - _r.z) / s, (_r.y - _u.x) / s, 0.25f * s);
			}
			else if (_r.x > _u.y && _r.x > _f.z)
			{
				float s = (float)Math.Sqrt(1f + _r.x - _u.y - _f.z) * 2f;
				q = new Quaternion(0.25f * s, (_u.x + _r.y) / s, (_f.x + _r.z) / s, (_u.z - _f.y) / s);
			}
			else if (_u.y > _f.z)
			{
				float s = (float)Math.Sqrt(1f + _u.y - _r.x - _f.z) * 2f;
				q = new Quaternion((_u.x + _r.y) / s, 0.25f * s, (_f.y + _u.z) / s, (_f.x - _r.z) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + _f.z - _r.x - _u.y) * 2f;
				q = new Quaternion((_f.x + _r.z) / s, (_f.y + _u.z) / s, 0.25f * s, (_r.y - _u.x) / s);
			}
			return Normalize(q);
		}

		public static Quaternion Normalize(Quaternion _q)
		{
			float m = (float)Math.Sqrt(Dot(_q, _q));
			// Magnitudes under 1E-06 give identity here, while Unity's cut-off is Mathf.Epsilon,
			// near the smallest positive float, so Unity scales such small quaternions up to unit
			// length instead.
			return m < 1E-06f ? identity : new Quaternion(_q.x / m, _q.y / m, _q.z / m, _q.w / m);
		}

		public static float Dot(Quaternion _a, Quaternion _b)
		{
			return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w;
		}

		public static Quaternion Inverse(Quaternion _q)
		{
			float n = Dot(_q, _q);
			return n < 1E-12f ? identity : new Quaternion(-_q.x / n, -_q.y / n, -_q.z / n, _q.w / n);
		}

		public static float Angle(Quaternion _a, Quaternion _b)
		{
			float d = Math.Min(Math.Abs(Dot(_a, _b)), 1f);
			return d > 0.999999f ? 0f : (float)Math.Acos(d) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Lerp(Quaternion _a, Quaternion _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			float s = Dot(_a, _b) < 0f ? -1f : 1f;
			return Normalize(new Quaternion(_a.x + (s * _b.x - _a.x) * _t, _a.y + (s * _b.y - _a.y) * _t, _a.z + (s * _b.z - _a.z) * _t, _a.w + (s * _b.w - _a.w) * _t));
		}

		public static Quaternion Slerp(Quaternion _a, Quaternion _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			float d = Dot(_a, _b);
			if (d < 0f)
			{
				d = -d;
				_b = new Quaternion(-_b.x, -_b.y, -_b.z, -_b.w);
			}
			if (d > 0.9995f)
			{
				return Lerp(_a, _b, _t);
			}
			double theta = Math.Acos(d);
			float wa = (float)(Math.Sin((1 - _t) * theta) / Math.Sin(theta));
			float wb = (float)(Math.Sin(_t * theta) / Math.Sin(theta));
			return Normalize(new Quaternion(wa * _a.x + wb * _b.x, wa * _a.y + wb * _b.y, wa * _a.z + wb * _b.z, wa * _a.w + wb * _b.w));
		}

		public static Quaternion operator *(Quaternion _a, Quaternion _b)
		{
			return new Quaternion(
				_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
				_a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
				_a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
				_a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
		}

		public static Vector3 operator *(Quaternion _q, Vector3 _v)
		{
			// v + 2w(q x v) + 2 q x (q x v)
			Vector3 u = new Vector3(_q.x, _q.y, _q.z);
			Vector3 t = Vector3.Cross(u, _v) * 2f;
			return _v + t * _q.w + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion _a, Quaternion _b) { return Dot(_a, _b) > 0.999999f; }
		public static bool operator !=(Quaternion _a, Quaternion _b) { return !(_a == _b); }

		public bool Equals(Quaternion _other) { return x.Equals(_other.x) && y.Equals(_other.y) && z.Equals(_other.z) && w.Equals(_other.w); }
		public override bool Equals(object _other) { return _other is Quaternion q && Equals(q); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(" + x.ToString("F1", c) + ", " + y.ToString("F1", c) + ", " + z.ToString("F1", c) + ", " + w.ToString("F1", c) + ")";
		}
	}
}
