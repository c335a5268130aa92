using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Small helpers used all over the game: folders and files, parsing with the invariant culture,
/// fast math, colours and directions.
/// </summary>
public static class Utils
{
	/// <summary>
	/// Hit sides as Get4HitDirectionAsInt numbers them for a hit travelling along the damage
	/// direction onto a body looking along its look vector.
	/// </summary>
	public enum EnumHitDirection : byte
	{
		Back,
		Left,
		Right,
		Front,
		None
	}

	public static readonly CultureInfo StandardCulture = CultureInfo.InvariantCulture;

	private static readonly Regex bbCode = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisuc]|/?sub|/?sup|/?url(?:=[^\]]*)?)\]");

	private static readonly Regex colorTag = new Regex(@"^\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-)\]$");

	/// <summary>
	/// Runs the static initialisers that must run on the main thread at start.
	/// </summary>
	public static void InitStatic()
	{
		RuntimeHelpers.RunClassConstructor(typeof(ThreadManager).TypeHandle);
	}

	/// <summary>
	/// The folder the engine keeps the application's data in.
	/// </summary>
	public static string GetApplicationPath()
	{
		return Application.dataPath;
	}

	/// <summary>
	/// The system's temporary folder, ending with a separator.
	/// </summary>
	public static string GetApplicationTempPath()
	{
		return Path.GetTempPath();
	}

	/// <summary>
	/// The game folder (the one above the application's data folder) followed by "/" and _subDir.
	/// </summary>
	public static string GetGameDir(string _subDir)
	{
		return Path.GetFullPath(GetApplicationPath() + "/..").Replace('\\', '/').TrimEnd('/') + "/" + _subDir;
	}

	/// <summary>
	/// The files (as FileInfo, by name) of _path with the extension _filter, or, when _filter is a
	/// folder like "/Groups/", all files of that folder below _path.
	/// </summary>
	public static object[] GetDirectory(string _path, string _filter)
	{
		FileInfo[] files = _filter.Contains("/") ? new DirectoryInfo(_path + _filter).GetFiles() : new DirectoryInfo(_path).GetFiles("*." + _filter);
		Array.Sort(files, (a, b) => string.CompareOrdinal(a.Name, b.Name));
		return files;
	}

	/// <summary>
	/// Reads a file through so the system caches it, _chunkSizeMB megabytes a frame, reporting
	/// (fraction done, bytes read, file length) after each chunk.
	/// </summary>
	public static IEnumerator PrecacheFile(string _filename, int _chunkSizeMB, Action<float, long, long> _progress)
	{
		byte[] buffer = new byte[1024 * 1024];
		using (FileStream stream = File.OpenRead(_filename))
		{
			long total = stream.Length;
			long read = 0L;
			int chunks = 0;
			int n;
			while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
			{
				read += n;
				if (++chunks >= _chunkSizeMB)
				{
					chunks = 0;
					_progress(total > 0 ? (float)read / total : 1f, read, total);
					yield return null;
				}
			}
			_progress(1f, read, total);
		}
	}

	public static bool FileExists(string _filename)
	{
		return File.Exists(_filename);
	}

	public static void FileDelete(string _filename)
	{
		File.Delete(_filename);
	}

	public static Stream OpenFile(string _filename)
	{
		return new BufferedStream(new FileStream(_filename, FileMode.Open, FileAccess.Read));
	}

	/// <summary>
	/// The extension without its dot ("png" for "stone.png"); empty when there is none.
	/// </summary>
	public static string GetFileExtension(string _filename)
	{
		int dot = _filename.LastIndexOf('.');
		return dot < 0 ? string.Empty : _filename.Substring(dot + 1);
	}

	public static string RemoveFileExtension(string _filename)
	{
		int dot = _filename.LastIndexOf('.');
		return dot < 0 ? _filename : _filename.Substring(0, dot);
	}

	public static void StreamCopy(Stream _source, Stream _destination, byte[] _buffer, bool _bFlush)
	{
		int n;
		while ((n = _source.Read(_buffer, 0, _buffer.Length)) > 0)
		{
			_destination.Write(_buffer, 0, n);
		}
		if (_bFlush)
		{
			_destination.Flush();
		}
	}

	public static void SaveTexture(Texture2D _texture, string _filename)
	{
		File.WriteAllBytes(_filename, _texture.EncodeToPNG());
	}

	public static string Intern(string _s)
	{
		return string.Intern(_s);
	}

	public static bool IsNullOrEmpty<T>(ICollection<T> _collection)
	{
		return _collection == null || _collection.Count == 0;
	}

	public static string ToBase64(string _s)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(_s));
	}

	public static string FromBase64(string _s)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(_s));
	}

	/// <summary>
	/// The code's hidden names: kept as their text, decoding nothing (see the hidden strings).
	/// </summary>
	public static string UnCryptFromBase64(char[] _chars)
	{
		return new string(_chars);
	}

	/// <summary>
	/// Removes BBCode and colour tags ([b], [ff0000], [-], [url=...] ...); with _bKeepColors the
	/// colour tags stay.
	/// </summary>
	public static string FilterBbCode(string _text, bool _bKeepColors)
	{
		return bbCode.Replace(_text, (m) => _bKeepColors && colorTag.IsMatch(m.Value) ? m.Value : string.Empty);
	}

	public static float ParseFloat(string _s)
	{
		return float.Parse(_s, NumberStyles.Float, StandardCulture);
	}

	public static bool TryParseFloat(string _s, out float _result)
	{
		return float.TryParse(_s, NumberStyles.Float, StandardCulture, out _result);
	}

	public static bool TryParseDouble(string _s, out double _result)
	{
		return double.TryParse(_s, NumberStyles.Float, StandardCulture, out _result);
	}

	/// <summary>
	/// "x,y,z" to a vector.
	/// </summary>
	public static Vector3 ParseVector3(string _s)
	{
		string[] parts = _s.Split(',');
		return new Vector3(ParseFloat(parts[0].Trim()), ParseFloat(parts[1].Trim()), ParseFloat(parts[2].Trim()));
	}

	/// <summary>
	/// "r,g,b" or "r,g,b,a" with components 0..255.
	/// </summary>
	public static Color32 ParseColor32(string _s)
	{
		string[] parts = _s.Split(',');
		byte a = parts.Length > 3 ? byte.Parse(parts[3].Trim(), StandardCulture) : (byte)255;
		return new Color32(byte.Parse(parts[0].Trim(), StandardCulture), byte.Parse(parts[1].Trim(), StandardCulture), byte.Parse(parts[2].Trim(), StandardCulture), a);
	}

	/// <summary>
	/// "n" sets both bounds to n, "min,max" sets each.
	/// </summary>
	public static void ParseMinMaxCount(string _s, out int _min, out int _max)
	{
		string[] parts = _s.Split(',');
		_min = int.Parse(parts[0].Trim(), StandardCulture);
		_max = parts.Length > 1 ? int.Parse(parts[1].Trim(), StandardCulture) : _min;
	}

	public static void ParseMinMaxCount(string _s, out float _min, out float _max)
	{
		string[] parts = _s.Split(',');
		_min = ParseFloat(parts[0].Trim());
		_max = parts.Length > 1 ? ParseFloat(parts[1].Trim()) : _min;
	}

	/// <summary>
	/// "rrggbb" or "rrggbbaa", with or without a leading '#'.
	/// </summary>
	public static Color HexToColor(string _hex)
	{
		string hex = _hex.TrimStart('#');
		byte r = Convert.ToByte(hex.Substring(0, 2), 16);
		byte g = Convert.ToByte(hex.Substring(2, 2), 16);
		byte b = Convert.ToByte(hex.Substring(4, 2), 16);
		byte a = hex.Length >= 8 ? Convert.ToByte(hex.Substring(6, 2), 16) : (byte)255;
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>
	/// The colour as a text colour tag, "[rrggbb]".
	/// </summary>
	public static string ColorToHex(Color32 _color)
	{
		return "[" + _color.r.ToString("x2") + _color.g.ToString("x2") + _color.b.ToString("x2") + "]";
	}

	/// <summary>
	/// A 5-5-5 bit colour (red in the high bits) to an opaque Color32.
	/// </summary>
	public static Color32 FromColor5To32(ushort _color)
	{
		int r = (_color >> 10) & 31;
		int g = (_color >> 5) & 31;
		int b = _color & 31;
		return new Color32((byte)((r << 3) | (r >> 2)), (byte)((g << 3) | (g >> 2)), (byte)((b << 3) | (b >> 2)), 255);
	}

	public static float ToCelsius(float _fahrenheit)
	{
		return (_fahrenheit - 32f) * 5f / 9f;
	}

	/// <summary>
	/// A temperature difference in Fahrenheit as one in Celsius.
	/// </summary>
	public static float ToRelativeCelsius(float _fahrenheit)
	{
		return _fahrenheit * 5f / 9f;
	}

	public static float MsToS(long _ms)
	{
		return _ms / 1000f;
	}

	public static int Fastfloor(float _f)
	{
		int i = (int)_f;
		return _f < i ? i - 1 : i;
	}

	public static int Fastfloor(double _d)
	{
		int i = (int)_d;
		return _d < i ? i - 1 : i;
	}

	public static float FastAbs(float _f)
	{
		return _f < 0f ? -_f : _f;
	}

	public static int FastMin(int _a, int _b)
	{
		return _a < _b ? _a : _b;
	}

	public static float FastMin(float _a, float _b)
	{
		return _a < _b ? _a : _b;
	}

	public static int FastMax(int _a, int _b)
	{
		return _a > _b ? _a : _b;
	}

	public static float FastMax(float _a, float _b)
	{
		return _a > _b ? _a : _b;
	}

	public static byte FastMax(byte _a, byte _b)
	{
		return _a > _b ? _a : _b;
	}

	public static float FastClamp(float _f, float _min, float _max)
	{
		return _f < _min ? _min : (_f > _max ? _max : _f);
	}

	/// <summary>
	/// The unsigned angle in degrees between two vectors.
	/// </summary>
	public static float GetAngleBetween(Vector3 _a, Vector3 _b)
	{
		float lengths = _a.magnitude * _b.magnitude;
		if (lengths == 0f)
		{
			return 0f;
		}
		return (float)Math.Acos(Mathf.Clamp(Vector3.Dot(_a, _b) / lengths, -1f, 1f)) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// On the ground plane, where _other points as seen by a body looking along _look:
	/// 0 ahead, 1 left, 2 right, 3 behind (see EnumHitDirection).
	/// </summary>
	public static int Get4HitDirectionAsInt(Vector3 _look, Vector3 _other)
	{
		float angle = Mathf.Atan2(_look.x * _other.z - _look.z * _other.x, _look.x * _other.x + _look.z * _other.z) * Mathf.Rad2Deg;
		if (angle >= -45f && angle <= 45f)
		{
			return 0;
		}
		if (angle > 45f && angle < 135f)
		{
			return 1;
		}
		if (angle < -45f && angle > -135f)
		{
			return 2;
		}
		return 3;
	}

	/// <summary>
	/// The unit step from a block through the given face; zero for None.
	/// </summary>
	public static Vector3 BlockFaceToVector(BlockFace _face)
	{
		switch (_face)
		{
		case BlockFace.Top:
			return new Vector3(0f, 1f, 0f);
		case BlockFace.Bottom:
			return new Vector3(0f, -1f, 0f);
		case BlockFace.North:
			return new Vector3(0f, 0f, 1f);
		case BlockFace.South:
			return new Vector3(0f, 0f, -1f);
		case BlockFace.East:
			return new Vector3(1f, 0f, 0f);
		case BlockFace.West:
			return new Vector3(-1f, 0f, 0f);
		default:
			return Vector3.zero;
		}
	}

	/// <summary>
	/// The same random sequence for the same seed and position.
	/// </summary>
	public static System.Random RandomFromSeedOnPos(int _x, int _z, int _seed)
	{
		return new System.Random(((_x * 73856093) ^ (_z * 19349663)) + _seed);
	}

	/// <summary>
	/// The x offset that right-aligns a number of up to five digits of _charWidth each.
	/// </summary>
	public static float RightAlign(int _value, float _charWidth)
	{
		return (5 - _value.ToString(StandardCulture).Length) * _charWidth;
	}

	public static void DrawOutline(Rect _rect, string _text, GUIStyle _style, Color _outColor, Color _inColor)
	{
		Color color = _style.normal.textColor;
		_style.normal.textColor = _outColor;
		GUI.Label(new Rect(_rect.x - 1f, _rect.y, _rect.width, _rect.height), _text, _style);
		GUI.Label(new Rect(_rect.x + 1f, _rect.y, _rect.width, _rect.height), _text, _style);
		GUI.Label(new Rect(_rect.x, _rect.y - 1f, _rect.width, _rect.height), _text, _style);
		GUI.Label(new Rect(_rect.x, _rect.y + 1f, _rect.width, _rect.height), _text, _style);
		_style.normal.textColor = _inColor;
		GUI.Label(_rect, _text, _style);
		_style.normal.textColor = color;
	}

	public static void SetLayerRecursively(GameObject _go, int _layer)
	{
		_go.layer = _layer;
		for (int i = 0; i < _go.transform.childCount; i++)
		{
			SetLayerRecursively(_go.transform.GetChild(i).gameObject, _layer);
		}
	}
}
