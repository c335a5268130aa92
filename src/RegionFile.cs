/*
 * One region file "r.X.Z.7rg" holding up to 32 x 32 chunks. The header has one 8 byte entry per
 * chunk (start sector, sector count, compression flag); each chunk's data starts at its sector
 * with its length. A chunk that grows beyond its sectors moves to the end of the file. Chunk
 * positions may be given as world chunk coordinates or as 0..31 within the region.
 */
using System;
using System.IO;

public class RegionFile
{
	private const int cSectorSize = 4096;

	private const int cHeaderSectors = 2;

	private int[] sectorStart = new int[1024];

	private short[] sectorCount = new short[1024];

	private byte[] compression = new byte[1024];

	private FileStream file;

	public RegionFile(string _dir, int _rX, int _rZ)
	{
		this.file = new FileStream(_dir + "/r." + _rX + "." + _rZ + RegionFileAccessMultipleChunks.regionFileExt, FileMode.OpenOrCreate, FileAccess.ReadWrite);
		if (this.file.Length < cHeaderSectors * cSectorSize)
		{
			this.file.SetLength(cHeaderSectors * cSectorSize);
			return;
		}
		BinaryReader br = new BinaryReader(this.file);
		this.file.Position = 0;
		for (int i = 0; i < 1024; i++)
		{
			this.sectorStart[i] = br.ReadInt32();
			this.sectorCount[i] = br.ReadInt16();
			this.compression[i] = br.ReadByte();
			br.ReadByte();
		}
	}

	/// <summary>
	/// The same slot mapping as RegionFileAccessMultipleChunks' memory location, which leaves
	/// 0..31 as it is.
	/// </summary>
	private static int Index(int _chunkX, int _chunkZ)
	{
		int x = (_chunkX < 0) ? 31 - Math.Abs(_chunkX % 32) : _chunkX % 32;
		int z = (_chunkZ < 0) ? 31 - Math.Abs(_chunkZ % 32) : _chunkZ % 32;
		return x + (z << 5);
	}

	public void GetLocationInfo(int _chunkX, int _chunkZ, out short _size, out byte _compression)
	{
		int idx = RegionFile.Index(_chunkX, _chunkZ);
		_size = this.sectorCount[idx];
		_compression = this.compression[idx];
	}

	/// <summary>
	/// Puts the chunk's data into the stream (empty when the region holds no such chunk).
	/// </summary>
	public void ReadData(int _chunkX, int _chunkZ, Stream _stream)
	{
		_stream.SetLength(0);
		int idx = RegionFile.Index(_chunkX, _chunkZ);
		if (this.sectorCount[idx] == 0)
		{
			return;
		}
		this.file.Position = (long)this.sectorStart[idx] * cSectorSize;
		BinaryReader br = new BinaryReader(this.file);
		int length = br.ReadInt32();
		_stream.Write(br.ReadBytes(length), 0, length);
	}

	public void WriteData(int _chunkX, int _chunkZ, int _length, int _offset, byte[] _buf, bool _bSaveHeader)
	{
		int idx = RegionFile.Index(_chunkX, _chunkZ);
		int sectors = (_length + 4 + cSectorSize - 1) / cSectorSize;
		if (sectors > this.sectorCount[idx])
		{
			this.sectorStart[idx] = (int)((this.file.Length + cSectorSize - 1) / cSectorSize);
		}
		this.sectorCount[idx] = (short)sectors;
		this.compression[idx] = 1;
		this.file.Position = (long)this.sectorStart[idx] * cSectorSize;
		this.file.Write(BitConverter.GetBytes(_length), 0, 4);
		this.file.Write(_buf, _offset, _length);
		if (this.file.Length < (long)(this.sectorStart[idx] + sectors) * cSectorSize)
		{
			this.file.SetLength((long)(this.sectorStart[idx] + sectors) * cSectorSize);
		}
		if (_bSaveHeader)
		{
			this.SaveHeaderData();
		}
	}

	public void RemoveChunk(int _chunkX, int _chunkZ)
	{
		int idx = RegionFile.Index(_chunkX, _chunkZ);
		this.sectorStart[idx] = 0;
		this.sectorCount[idx] = 0;
		this.compression[idx] = 0;
		this.SaveHeaderData();
	}

	public void SaveHeaderData()
	{
		BinaryWriter bw = new BinaryWriter(this.file);
		this.file.Position = 0;
		for (int i = 0; i < 1024; i++)
		{
			bw.Write(this.sectorStart[i]);
			bw.Write(this.sectorCount[i]);
			bw.Write(this.compression[i]);
			bw.Write((byte)0);
		}
		bw.Flush();
	}

	public void Close()
	{
		this.file.Close();
	}
}
