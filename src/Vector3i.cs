/*
 * An integer 3D block position with the six axis directions, arithmetic, equality and a text form
 * "x, y, z" that Parse reads back.
 */
using System;
using UnityEngine;

public struct Vector3i : IEquatable<Vector3i>
{
	public int x;

	public int y;

	public int z;

	public static readonly Vector3i zero = new Vector3i(0, 0, 0);

	public static readonly Vector3i one = new Vector3i(1, 1, 1);

	public static readonly Vector3i up = new Vector3i(0, 1, 0);

	public static readonly Vector3i down = new Vector3i(0, -1, 0);

	public static readonly Vector3i forward = new Vector3i(0, 0, 1);

	public static readonly Vector3i back = new Vector3i(0, 0, -1);

	public static readonly Vector3i right = new Vector3i(1, 0, 0);

	public static readonly Vector3i left = new Vector3i(-1, 0, 0);

	/// <summary>
	/// The shuffled property below clones this array before it reorders it, so this order, up,
	/// down, forward, back, right, left, stays as it is.
	/// </summary>
	public static readonly Vector3i[] AllDirections = new Vector3i[] { up, down, forward, back, right, left };

	/// <summary>
	/// System.Random is not thread-safe, so every use of it is locked.
	/// </summary>
	private static readonly System.Random shuffleRandom = new System.Random();

	public Vector3i(int _x, int _y, int _z)
	{
		this.x = _x;
		this.y = _y;
		this.z = _z;
	}

	/// <summary>
	/// Flooring goes toward negative infinity: -0.5 gives -1, where an int cast would give 0.
	/// </summary>
	public Vector3i(float _x, float _y, float _z)
	{
		this.x = Mathf.FloorToInt(_x);
		this.y = Mathf.FloorToInt(_y);
		this.z = Mathf.FloorToInt(_z);
	}

	public Vector3i(Vector3 _v) : this(_v.x, _v.y, _v.z)
	{
	}

	/// <summary>
	/// The six directions in a new random order each call.
	/// </summary>
	public static Vector3i[] AllDirectionsShuffled
	{
		get
		{
			Vector3i[] directions = (Vector3i[])AllDirections.Clone();
			lock (shuffleRandom)
			{
				// Fisher-Yates shuffle: each slot from the last down to the second swaps with a
				// random slot at or below it, so all 720 orders are equally likely.
				for (int i = directions.Length - 1; i > 0; i--)
				{
					int j = shuffleRandom.Next(i + 1);
					Vector3i t = directions[i];
					directions[i] = directions[j];
					directions[j] = t;
				}
			}
			return directions;
		}
	}

	public void RoundToInt(Vector3 _v)
	{
		// Mathf.RoundToInt rounds halves to the even integer: 2.5 gives 2 and 3.5 gives 4.
		this.x = Mathf.RoundToInt(_v.x);
		this.y = Mathf.RoundToInt(_v.y);
		this.z = Mathf.RoundToInt(_v.z);
	}

	public Vector3 ToVector3()
	{
		return new Vector3((float)this.x, (float)this.y, (float)this.z);
	}

	public static Vector3i Parse(string _s)
	{
		// Reads ToString's "1, 2, 3" and also "(1, 2, 3)". Parts past the third are ignored; fewer
		// parts or non-integers throw.
		string[] parts = _s.Trim('(', ')', ' ').Split(',');
		return new Vector3i(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()), int.Parse(parts[2].Trim()));
	}

	public static implicit operator Vector3(Vector3i _v)
	{
		return new Vector3((float)_v.x, (float)_v.y, (float)_v.z);
	}

	public static Vector3i operator +(Vector3i _a, Vector3i _b)
	{
		return new Vector3i(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
	}

	public static Vector3i operator -(Vector3i _a, Vector3i _b)
	{
		return new Vector3i(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
	}

	/// <summary>
	/// The result stays a float vector and is not floored back to blocks.
	/// </summary>
	public static Vector3 operator *(Vector3i _a, float _f)
	{
		return new Vector3((float)_a.x * _f, (float)_a.y * _f, (float)_a.z * _f);
	}

	public static bool operator ==(Vector3i _a, Vector3i _b)
	{
		return _a.x == _b.x && _a.y == _b.y && _a.z == _b.z;
	}

	public static bool operator !=(Vector3i _a, Vector3i _b)
	{
		return !(_a == _b);
	}

	public bool Equals(Vector3i _other)
	{
		return this == _other;
	}

	public override bool Equals(object _obj)
	{
		return _obj is Vector3i && this == (Vector3i)_obj;
	}

	public override int GetHashCode()
	{
		// Overflow wraps, as unchecked arithmetic does by default. Example: (1, 0, 0) gives
		// 8976890. Equal vectors always hash alike.
		return (this.x * 8976890 + this.y * 981131) ^ (this.z * 62151);
	}

	public override string ToString()
	{
		return this.x + ", " + this.y + ", " + this.z;
	}
}
