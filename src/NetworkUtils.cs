/*
 * Pairs each writer with a reader that takes back the same bytes. The Stream overloads move
 * integers one byte at a time, low byte first. The BinaryWriter overloads move each value as its
 * components in x, y, z, w or r, g, b, a order.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes the values packages and connection frames carry: little-endian integers on
/// a raw stream (the frame header) and vectors, rotations and colours on a BinaryWriter.
/// </summary>
public static class NetworkUtils
{
	public static void Write(Stream _stream, int _value)
	{
		for (int i = 0; i < 4; i++)
		{
			// Each pass takes the next 8 bits, lowest first, so 0x01020304 goes out as 04 03 02 01
			// and -1 goes out as four 0xFF bytes.
			_stream.WriteByte((byte)(_value >> (8 * i)));
		}
	}

	public static void Write(Stream _stream, ushort _value)
	{
		_stream.WriteByte((byte)_value);
		_stream.WriteByte((byte)(_value >> 8));
	}

	public static void Write(Stream _stream, byte _value)
	{
		_stream.WriteByte(_value);
	}

	public static byte ReadByte(Stream _stream)
	{
		int b = _stream.ReadByte();
		// Stream.ReadByte returns -1 at the end of the stream; throwing here keeps a cut-off
		// header from reading as 0xFF.
		if (b < 0)
		{
			throw new EndOfStreamException();
		}
		return (byte)b;
	}

	public static ushort ReadUInt16(Stream _stream)
	{
		// C# evaluates operands left to right, so the first byte read becomes the low byte,
		// matching Write(ushort).
		return (ushort)(ReadByte(_stream) | (ReadByte(_stream) << 8));
	}

	public static int ReadInt32(Stream _stream)
	{
		// The fourth byte, shifted by 24, lands in the sign bit, so four 0xFF bytes read back as
		// -1, undoing Write(int).
		return ReadByte(_stream) | (ReadByte(_stream) << 8) | (ReadByte(_stream) << 16) | (ReadByte(_stream) << 24);
	}

	public static void Write(BinaryWriter _bw, Vector3 _v)
	{
		_bw.Write(_v.x);
		_bw.Write(_v.y);
		_bw.Write(_v.z);
	}

	public static Vector3 ReadVector3(BinaryReader _br)
	{
		return new Vector3(_br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle());
	}

	public static void Write(BinaryWriter _bw, Quaternion _q)
	{
		_bw.Write(_q.x);
		_bw.Write(_q.y);
		_bw.Write(_q.z);
		_bw.Write(_q.w);
	}

	public static Quaternion ReadQuaterion(BinaryReader _br)
	{
		return new Quaternion(_br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle());
	}

	public static void WriteColor32(BinaryWriter _bw, Color32 _c)
	{
		_bw.Write(_c.r);
		_bw.Write(_c.g);
		_bw.Write(_c.b);
		_bw.Write(_c.a);
	}

	public static Color32 ReadColor32(BinaryReader _br)
	{
		return new Color32(_br.ReadByte(), _br.ReadByte(), _br.ReadByte(), _br.ReadByte());
	}
}
