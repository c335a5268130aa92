// Stands in for the engine (UnityEngine): axis-aligned box given by centre and extents.
using System;

namespace UnityEngine
{
	public struct Bounds : IEquatable<Bounds>
	{
		private Vector3 centerValue;
		private Vector3 extentsValue;

		public Bounds(Vector3 _center, Vector3 _size)
		{
			centerValue = _center;
			extentsValue = _size * 0.5f;
		}

		public Vector3 center { get { return centerValue; } set { centerValue = value; } }
		public Vector3 size { get { return extentsValue * 2f; } set { extentsValue = value * 0.5f; } }
		public Vector3 extents { get { return extentsValue; } set { extentsValue = value; } }
		public Vector3 min { get { return centerValue - extentsValue; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return centerValue + extentsValue; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 _min, Vector3 _max)
		{
			extentsValue = (_max - _min) * 0.5f;
			centerValue = _min + extentsValue;
		}

		public void Encapsulate(Vector3 _point)
		{
			SetMinMax(Vector3.Min(min, _point), Vector3.Max(max, _point));
		}

		public void Encapsulate(Bounds _bounds)
		{
			Encapsulate(_bounds.min);
			Encapsulate(_bounds.max);
		}

		public bool Contains(Vector3 _point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return _point.x >= lo.x && _point.x <= hi.x && _point.y >= lo.y && _point.y <= hi.y && _point.z >= lo.z && _point.z <= hi.z;
		}

		public bool Intersects(Bounds _bounds)
		{
			return min.x <= _bounds.max.x && max.x >= _bounds.min.x && min.y <= _bounds.max.y && max.y >= _bounds.min.y && min.z <= _bounds.max.z && max.z >= _bounds.min.z;
		}

		public static bool operator ==(Bounds _a, Bounds _b) { return _a.centerValue == _b.centerValue && _a.extentsValue == _b.extentsValue; }
		public static bool operator !=(Bounds _a, Bounds _b) { return !(_a == _b); }

		public bool Equals(Bounds _other) { return centerValue.Equals(_other.centerValue) && extentsValue.Equals(_other.extentsValue); }
		public override bool Equals(object _other) { return _other is Bounds b && Equals(b); }
		public override int GetHashCode() { return centerValue.GetHashCode() ^ (extentsValue.GetHashCode() << 2); }

		public override string ToString()
		{
			return "Center: " + centerValue.ToString() + ", Extents: " + extentsValue.ToString();
		}
	}
}
