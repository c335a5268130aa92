/*
 * A point of the Voronoi sweep: its coordinates as doubles, compared by value.
 */
using UnityEngine;

namespace DalviRix.Mathematics
{
	/// <summary>
	/// Equals and GetHashCode compare coordinates, so separately built points with equal values are
	/// one key in hash sets and dictionaries.
	/// </summary>
	public class Vector
	{
		private double[] data;

		public Vector(double[] _data)
		{
			// Keeps the caller's array itself.
			data = _data;
		}

		public Vector(Vector2 _v)
		{
			data = new double[] { _v.x, _v.y };
		}

		public double this[int _i]
		{
			get { return data[_i]; }
		}

		public Vector2 ToVector2()
		{
			return new Vector2((float)data[0], (float)data[1]);
		}

		public override bool Equals(object _obj)
		{
			Vector other = _obj as Vector;
			if (other == null || other.data.Length != data.Length)
			{
				return false;
			}
			for (int i = 0; i < data.Length; i++)
			{
				// double.Equals counts NaN equal to NaN.
				if (!data[i].Equals(other.data[i]))
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			for (int i = 0; i < data.Length; i++)
			{
				// For (1, 2) this gives (17 * 31 + hash of 1) * 31 + hash of 2.
				hash = hash * 31 + data[i].GetHashCode();
			}
			return hash;
		}

		public override string ToString()
		{
			return "(" + string.Join(", ", data) + ")";
		}
	}
}
