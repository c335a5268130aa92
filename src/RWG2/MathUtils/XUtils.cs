/*
 * Small helpers of the world generator: seeded shuffles, squared distances, line normals and a
 * string hash that is the same on every run (string.GetHashCode differs from process to process).
 */
using System.Collections.Generic;
using UnityEngine;

namespace RWG2.MathUtils
{
	public static class XUtils
	{
		public static void Shuffle<T>(int _seed, ref List<T> _list)
		{
			System.Random rng = new System.Random(_seed);
			for (int n = _list.Count - 1; n > 0; n--)
			{
				int k = rng.Next(0, n + 1);
				T value = _list[k];
				_list[k] = _list[n];
				_list[n] = value;
			}
		}

		public static float DistSqr(Vector2 _a, Vector2 _b)
		{
			float dx = _a.x - _b.x;
			float dy = _a.y - _b.y;
			return dx * dx + dy * dy;
		}

		/// <summary>
		/// The direction _forward turned a quarter to the right.
		/// </summary>
		public static Vector2 GetLineNormalRight(this Vector2 _forward)
		{
			return new Vector2(-_forward.y, _forward.x);
		}

		public static Vector2 GetLineNormalLeft(this Vector2 _forward)
		{
			return new Vector2(_forward.y, -_forward.x);
		}

		/// <summary>
		/// 17, times 31 plus each character in turn: the hash World takes of the game name for its
		/// seed, so the preview of a name shows the world that the name generates.
		/// </summary>
		public static int GetStableHashCode(this string _s)
		{
			int hash = 17;
			for (int i = 0; i < _s.Length; i++)
			{
				hash = unchecked(hash * 31 + _s[i]);
			}
			return hash;
		}
	}
}
