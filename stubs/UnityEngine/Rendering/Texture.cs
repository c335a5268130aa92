// Stands in for the engine (UnityEngine): textures. Texture2D keeps a real pixel array (row 0 at the bottom); render targets hold nothing.
using System;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;

		public int width { get; protected set; }

		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int _width, int _height) : this(_width, _height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// The format and mipmap arguments are ignored: every texture here is one array of Color
		/// with no mip levels.
		/// </summary>
		public Texture2D(int _width, int _height, TextureFormat _format, bool _mipmap)
		{
			this.Reset(_width, _height);
		}

		private static Texture2D white;

		// A small all-white texture, made once.
		public static Texture2D whiteTexture
		{
			get
			{
				if (white == null)
				{
					white = new Texture2D(4, 4);
					white.SetPixels(Enumerable.Repeat(Color.white, 16).ToArray());
				}
				return white;
			}
		}

		public Color GetPixel(int _x, int _y)
		{
			return this.pixels[this.Index(_x, _y)];
		}

		public void SetPixel(int _x, int _y, Color _color)
		{
			this.pixels[this.Index(_x, _y)] = _color;
		}

		public Color[] GetPixels()
		{
			return (Color[])this.pixels.Clone();
		}

		public Color[] GetPixels(int _x, int _y, int _blockWidth, int _blockHeight)
		{
			Color[] block = new Color[_blockWidth * _blockHeight];
			for (int y = 0; y < _blockHeight; y++)
			{
				Array.Copy(this.pixels, (_y + y) * this.width + _x, block, y * _blockWidth, _blockWidth);
			}
			return block;
		}

		public void SetPixels(Color[] _colors)
		{
			Array.Copy(_colors, this.pixels, Math.Min(_colors.Length, this.pixels.Length));
		}

		public Color32[] GetPixels32()
		{
			Color32[] result = new Color32[this.pixels.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = this.pixels[i];
			}
			return result;
		}

		public void SetPixels32(Color32[] _colors)
		{
			int n = Math.Min(_colors.Length, this.pixels.Length);
			for (int i = 0; i < n; i++)
			{
				this.pixels[i] = _colors[i];
			}
		}

		// There is no GPU copy to upload to.
		public void Apply()
		{
		}

		// Nothing has been drawn to read back, so the pixels stay as they are.
		public void ReadPixels(Rect _source, int _destX, int _destY)
		{
		}

		public void ReadPixels(Rect _source, int _destX, int _destY, bool _recalculateMipMaps)
		{
		}

		public byte[] EncodeToPNG()
		{
			return PngCodec.Encode(this.pixels, this.width, this.height);
		}

		// Takes the size and pixels of a PNG image; false leaves the texture as it was.
		public bool LoadImage(byte[] _data)
		{
			if (!PngCodec.Decode(_data, out Color[] decoded, out int w, out int h))
			{
				return false;
			}
			this.width = w;
			this.height = h;
			this.pixels = decoded;
			return true;
		}

		// Lays the textures out in rows in a power-of-two atlas that becomes this texture; returns each one's place in 0..1 coordinates.
		public Rect[] PackTextures(Texture2D[] _textures, int _padding)
		{
			double area = 0;
			int widest = 1;
			foreach (Texture2D t in _textures)
			{
				if (t != null)
				{
					area += (double)(t.width + _padding) * (t.height + _padding);
					widest = Math.Max(widest, t.width + _padding);
				}
			}
			int atlasWidth = Texture2D.PowerOfTwo(Math.Max(widest, (int)Math.Ceiling(Math.Sqrt(area))));
			List<int> xs = new List<int>();
			List<int> ys = new List<int>();
			int x = 0, y = 0, rowHeight = 0;
			foreach (Texture2D t in _textures)
			{
				int w = t != null ? t.width : 0;
				int h = t != null ? t.height : 0;
				if (x + w > atlasWidth)
				{
					x = 0;
					y += rowHeight;
					rowHeight = 0;
				}
				xs.Add(x);
				ys.Add(y);
				x += w + _padding;
				rowHeight = Math.Max(rowHeight, h + _padding);
			}
			this.Reset(atlasWidth, Texture2D.PowerOfTwo(Math.Max(1, y + rowHeight)));
			Rect[] rects = new Rect[_textures.Length];
			for (int i = 0; i < _textures.Length; i++)
			{
				Texture2D t = _textures[i];
				if (t == null)
				{
					continue;
				}
				for (int row = 0; row < t.height; row++)
				{
					Array.Copy(t.pixels, row * t.width, this.pixels, (ys[i] + row) * this.width + xs[i], t.width);
				}
				rects[i] = new Rect((float)xs[i] / this.width, (float)ys[i] / this.height, (float)t.width / this.width, (float)t.height / this.height);
			}
			return rects;
		}

		private void Reset(int _width, int _height)
		{
			this.width = _width;
			this.height = _height;
			this.pixels = new Color[_width * _height];
		}

		private int Index(int _x, int _y)
		{
			// Coordinates outside the texture are clamped to its edge, for writing as well as
			// reading; in Unity, GetPixel follows the texture's wrap mode instead.
			return Math.Clamp(_y, 0, this.height - 1) * this.width + Math.Clamp(_x, 0, this.width - 1);
		}

		private static int PowerOfTwo(int _n)
		{
			int p = 1;
			while (p < _n)
			{
				p <<= 1;
			}
			return p;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int _width, int _height, int _depth)
		{
			this.width = _width;
			this.height = _height;
		}

		// Nothing is drawn, so there is no buffer to make; it always succeeds.
		public bool Create()
		{
			return true;
		}

		public static RenderTexture GetTemporary(int _width, int _height)
		{
			// Each call makes a new texture, where Unity hands out pooled ones, and
			// ReleaseTemporary gives nothing back.
			return new RenderTexture(_width, _height, 0);
		}

		public static void ReleaseTemporary(RenderTexture _temp)
		{
		}
	}

	public class MovieTexture : Texture
	{
		public bool loop;

		/// <summary>
		/// Unlike Unity, playing does nothing here.
		/// </summary>
		public void Play()
		{
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}
}
