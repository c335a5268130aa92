// Stands in for the engine's (UnityEngine) image encoding: writes 8-bit RGBA PNG and reads 8-bit RGB/RGBA non-interlaced PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public static class PngCodec
	{
		private static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		private static readonly uint[] crcTable = PngCodec.MakeCrcTable();

		// The pixels run bottom row first, the PNG rows top first.
		public static byte[] Encode(Color[] _pixels, int _width, int _height)
		{
			byte[] raw = new byte[(_width * 4 + 1) * _height];
			int p = 0;
			for (int y = _height - 1; y >= 0; y--)
			{
				raw[p++] = 0;
				for (int x = 0; x < _width; x++)
				{
					Color32 c = _pixels[y * _width + x];
					raw[p++] = c.r;
					raw[p++] = c.g;
					raw[p++] = c.b;
					raw[p++] = c.a;
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
			{
				z.Write(raw, 0, raw.Length);
			}
			byte[] header = new byte[13];
			PngCodec.WriteInt(header, 0, _width);
			PngCodec.WriteInt(header, 4, _height);
			header[8] = 8;
			header[9] = 6;
			MemoryStream png = new MemoryStream();
			png.Write(PngCodec.signature, 0, 8);
			PngCodec.WriteChunk(png, "IHDR", header);
			PngCodec.WriteChunk(png, "IDAT", packed.ToArray());
			PngCodec.WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		public static bool Decode(byte[] _data, out Color[] _pixels, out int _width, out int _height)
		{
			_pixels = null;
			_width = _height = 0;
			try
			{
				for (int i = 0; i < 8; i++)
				{
					if (_data[i] != PngCodec.signature[i])
					{
						return false;
					}
				}
				int pos = 8, depth = 0, colorType = 0, interlace = 0;
				MemoryStream packed = new MemoryStream();
				while (pos + 8 <= _data.Length)
				{
					int length = PngCodec.ReadInt(_data, pos);
					string type = Encoding.ASCII.GetString(_data, pos + 4, 4);
					if (type == "IHDR")
					{
						_width = PngCodec.ReadInt(_data, pos + 8);
						_height = PngCodec.ReadInt(_data, pos + 12);
						depth = _data[pos + 16];
						colorType = _data[pos + 17];
						interlace = _data[pos + 20];
					}
					else if (type == "IDAT")
					{
						packed.Write(_data, pos + 8, length);
					}
					else if (type == "IEND")
					{
						break;
					}
					pos += length + 12;
				}
				// Grayscale, palette, 16-bit and interlaced images stop here with false, where
				// Unity's LoadImage reads them.
				if (depth != 8 || (colorType != 2 && colorType != 6) || interlace != 0 || _width <= 0 || _height <= 0)
				{
					return false;
				}
				int bpp = colorType == 6 ? 4 : 3;
				int stride = _width * bpp;
				byte[] raw = new byte[(stride + 1) * _height];
				packed.Position = 0;
				using (ZLibStream z = new ZLibStream(packed, CompressionMode.Decompress))
				{
					int read = 0, n;
					while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0)
					{
						read += n;
					}
					if (read < raw.Length)
					{
						return false;
					}
				}
				byte[] prev = new byte[stride];
				byte[] line = new byte[stride];
				_pixels = new Color[_width * _height];
				for (int row = 0; row < _height; row++)
				{
					int filter = raw[row * (stride + 1)];
					Array.Copy(raw, row * (stride + 1) + 1, line, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int a = i >= bpp ? line[i - bpp] : 0;
						int b = prev[i];
						int c = i >= bpp ? prev[i - bpp] : 0;
						int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? PngCodec.Paeth(a, b, c) : 0;
						line[i] = (byte)(line[i] + add);
					}
					int y = _height - 1 - row;
					for (int x = 0; x < _width; x++)
					{
						int o = x * bpp;
						_pixels[y * _width + x] = new Color32(line[o], line[o + 1], line[o + 2], bpp == 4 ? line[o + 3] : (byte)255);
					}
					byte[] swap = prev;
					prev = line;
					line = swap;
				}
				return true;
			}
			catch (Exception)
			{
				_pixels = null;
				return false;
			}
		}

		private static int Paeth(int _a, int _b, int _c)
		{
			int p = _a + _b - _c;
			int pa = Math.Abs(p - _a), pb = Math.Abs(p - _b), pc = Math.Abs(p - _c);
			return pa <= pb && pa <= pc ? _a : pb <= pc ? _b : _c;
		}

		private static void WriteChunk(Stream _s, string _type, byte[] _data)
		{
			byte[] head = new byte[8];
			PngCodec.WriteInt(head, 0, _data.Length);
			Encoding.ASCII.GetBytes(_type, 0, 4, head, 4);
			_s.Write(head, 0, 8);
			_s.Write(_data, 0, _data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8; i++)
			{
				crc = PngCodec.crcTable[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
			}
			foreach (byte b in _data)
			{
				crc = PngCodec.crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			byte[] tail = new byte[4];
			PngCodec.WriteInt(tail, 0, (int)(crc ^ 0xFFFFFFFFu));
			_s.Write(tail, 0, 4);
		}

		private static uint[] MakeCrcTable()
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				}
				table[n] = c;
			}
			return table;
		}

		private static void WriteInt(byte[] _b, int _at, int _v)
		{
			_b[_at] = (byte)(_v >> 24);
			_b[_at + 1] = (byte)(_v >> 16);
			_b[_at + 2] = (byte)(_v >> 8);
			_b[_at + 3] = (byte)_v;
		}

		private static int ReadInt(byte[] _b, int _at)
		{
			return (_b[_at] << 24) | (_b[_at + 1] << 16) | (_b[_at + 2] << 8) | _b[_at + 3];
		}
	}
}
