// Stands in for the engine (UnityEngine): 4x4 matrix (mRC = row R, column C; points are columns).
using System;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public static Matrix4x4 zero { get { return default(Matrix4x4); } }

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = default(Matrix4x4);
				m.m00 = m.m11 = m.m22 = m.m33 = 1f;
				return m;
			}
		}

		// Index in column-major order: row + column * 4.
		public float this[int _index]
		{
			get { return this[_index % 4, _index / 4]; }
			set { this[_index % 4, _index / 4] = value; }
		}

		public unsafe float this[int _row, int _column]
		{
			get
			{
				if ((uint)_row > 3 || (uint)_column > 3) throw new IndexOutOfRangeException();
				fixed (float* p = &m00)
				{
					return p[_row + _column * 4];
				}
			}
			set
			{
				if ((uint)_row > 3 || (uint)_column > 3) throw new IndexOutOfRangeException();
				fixed (float* p = &m00)
				{
					p[_row + _column * 4] = value;
				}
			}
		}

		public static Matrix4x4 TRS(Vector3 _pos, Quaternion _q, Vector3 _s)
		{
			Vector3 r = _q * Vector3.right * _s.x;
			Vector3 u = _q * Vector3.up * _s.y;
			Vector3 f = _q * Vector3.forward * _s.z;
			Matrix4x4 m = identity;
			m.m00 = r.x; m.m10 = r.y; m.m20 = r.z;
			m.m01 = u.x; m.m11 = u.y; m.m21 = u.z;
			m.m02 = f.x; m.m12 = f.y; m.m22 = f.z;
			m.m03 = _pos.x; m.m13 = _pos.y; m.m23 = _pos.z;
			return m;
		}

		public Vector3 MultiplyPoint3x4(Vector3 _p)
		{
			return new Vector3(m00 * _p.x + m01 * _p.y + m02 * _p.z + m03, m10 * _p.x + m11 * _p.y + m12 * _p.z + m13, m20 * _p.x + m21 * _p.y + m22 * _p.z + m23);
		}

		public Vector3 MultiplyVector(Vector3 _v)
		{
			return new Vector3(m00 * _v.x + m01 * _v.y + m02 * _v.z, m10 * _v.x + m11 * _v.y + m12 * _v.z, m20 * _v.x + m21 * _v.y + m22 * _v.z);
		}

		public Matrix4x4 inverse { get { return Inverse(this); } }

		// Gauss-Jordan elimination with partial pivoting; a singular matrix gives zero as the engine does.
		public static Matrix4x4 Inverse(Matrix4x4 _m)
		{
			double[,] a = new double[4, 8];
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					a[i, j] = _m[i, j];
				}
				a[i, i + 4] = 1.0;
			}
			for (int c = 0; c < 4; c++)
			{
				int p = c;
				for (int i = c + 1; i < 4; i++)
				{
					if (Math.Abs(a[i, c]) > Math.Abs(a[p, c])) p = i;
				}
				if (Math.Abs(a[p, c]) < 1E-12)
				{
					return zero;
				}
				for (int j = 0; j < 8; j++)
				{
					(a[c, j], a[p, j]) = (a[p, j], a[c, j]);
				}
				double d = a[c, c];
				for (int j = 0; j < 8; j++)
				{
					a[c, j] /= d;
				}
				for (int i = 0; i < 4; i++)
				{
					if (i == c || a[i, c] == 0.0) continue;
					double f = a[i, c];
					for (int j = 0; j < 8; j++)
					{
						a[i, j] -= f * a[c, j];
					}
				}
			}
			Matrix4x4 r = default(Matrix4x4);
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					r[i, j] = (float)a[i, j + 4];
				}
			}
			return r;
		}

		public static Matrix4x4 operator *(Matrix4x4 _a, Matrix4x4 _b)
		{
			Matrix4x4 r = default(Matrix4x4);
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					r[i, j] = _a[i, 0] * _b[0, j] + _a[i, 1] * _b[1, j] + _a[i, 2] * _b[2, j] + _a[i, 3] * _b[3, j];
				}
			}
			return r;
		}

		public static Vector4 operator *(Matrix4x4 _m, Vector4 _v)
		{
			return new Vector4(
				_m.m00 * _v.x + _m.m01 * _v.y + _m.m02 * _v.z + _m.m03 * _v.w,
				_m.m10 * _v.x + _m.m11 * _v.y + _m.m12 * _v.z + _m.m13 * _v.w,
				_m.m20 * _v.x + _m.m21 * _v.y + _m.m22 * _v.z + _m.m23 * _v.w,
				_m.m30 * _v.x + _m.m31 * _v.y + _m.m32 * _v.z + _m.m33 * _v.w);
		}
	}
}
