// Stands in for the engine (UnityEngine): 2D rectangle given by position and size.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		private float xMinValue;
		private float yMinValue;
		private float widthValue;
		private float heightValue;

		public Rect(float _x, float _y, float _width, float _height)
		{
			xMinValue = _x;
			yMinValue = _y;
			widthValue = _width;
			heightValue = _height;
		}

		public Rect(Vector2 _position, Vector2 _size) : this(_position.x, _position.y, _size.x, _size.y)
		{
		}

		public Rect(Rect _source) : this(_source.x, _source.y, _source.width, _source.height)
		{
		}

		public static Rect MinMaxRect(float _xmin, float _ymin, float _xmax, float _ymax)
		{
			return new Rect(_xmin, _ymin, _xmax - _xmin, _ymax - _ymin);
		}

		public float x { get { return xMinValue; } set { xMinValue = value; } }
		public float y { get { return yMinValue; } set { yMinValue = value; } }
		public float width { get { return widthValue; } set { widthValue = value; } }
		public float height { get { return heightValue; } set { heightValue = value; } }

		public float xMin
		{
			get { return xMinValue; }
			set
			{
				float max = xMax;
				xMinValue = value;
				widthValue = max - value;
			}
		}

		public float yMin
		{
			get { return yMinValue; }
			set
			{
				float max = yMax;
				yMinValue = value;
				heightValue = max - value;
			}
		}

		public float xMax { get { return xMinValue + widthValue; } set { widthValue = value - xMinValue; } }
		public float yMax { get { return yMinValue + heightValue; } set { heightValue = value - yMinValue; } }

		public Vector2 position { get { return new Vector2(xMinValue, yMinValue); } set { xMinValue = value.x; yMinValue = value.y; } }
		public Vector2 size { get { return new Vector2(widthValue, heightValue); } set { widthValue = value.x; heightValue = value.y; } }
		public Vector2 center { get { return new Vector2(xMinValue + widthValue / 2f, yMinValue + heightValue / 2f); } }
		public Vector2 min { get { return new Vector2(xMin, yMin); } }
		public Vector2 max { get { return new Vector2(xMax, yMax); } }

		public bool Contains(Vector2 _point)
		{
			return _point.x >= xMin && _point.x < xMax && _point.y >= yMin && _point.y < yMax;
		}

		// With _allowInverse a rectangle of negative width or height is first turned the right way round.
		public bool Contains(Vector3 _point, bool _allowInverse)
		{
			return (_allowInverse ? Ordered(this) : this).Contains(new Vector2(_point.x, _point.y));
		}

		public bool Overlaps(Rect _other)
		{
			return _other.xMax > xMin && _other.xMin < xMax && _other.yMax > yMin && _other.yMin < yMax;
		}

		// With _allowInverse a rectangle of negative width or height is first turned the right way round.
		public bool Overlaps(Rect _other, bool _allowInverse)
		{
			Rect self = this;
			if (_allowInverse)
			{
				self = Ordered(self);
				_other = Ordered(_other);
			}
			return self.Overlaps(_other);
		}

		private static Rect Ordered(Rect _r)
		{
			return MinMaxRect(Math.Min(_r.xMin, _r.xMax), Math.Min(_r.yMin, _r.yMax), Math.Max(_r.xMin, _r.xMax), Math.Max(_r.yMin, _r.yMax));
		}

		public static bool operator ==(Rect _a, Rect _b) { return _a.Equals(_b); }
		public static bool operator !=(Rect _a, Rect _b) { return !_a.Equals(_b); }

		public bool Equals(Rect _other)
		{
			return xMinValue.Equals(_other.xMinValue) && yMinValue.Equals(_other.yMinValue) && widthValue.Equals(_other.widthValue) && heightValue.Equals(_other.heightValue);
		}

		public override bool Equals(object _other) { return _other is Rect r && Equals(r); }
		/// <summary>
		/// HashCode.Combine is seeded per process, so these hash codes change from run to run,
		/// unlike Unity, whose Rect hash is computed from the four fields alone.
		/// </summary>
		public override int GetHashCode() { return HashCode.Combine(xMinValue, yMinValue, widthValue, heightValue); }

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(x:" + x.ToString("F2", c) + ", y:" + y.ToString("F2", c) + ", width:" + width.ToString("F2", c) + ", height:" + height.ToString("F2", c) + ")";
		}
	}
}
