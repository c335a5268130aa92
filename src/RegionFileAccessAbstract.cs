/*
 * Where chunk data of a save folder is kept: the chunks present, a stream to write or read one
 * chunk, removal, and closing. Single chunk files are named "ch.X.Z.7tr".
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public abstract class RegionFileAccessAbstract
{
	public abstract void ReadDirectory(string _dir, HashSet<long> _chunksList);

	public abstract Stream GetOutputStream(string _dir, int _chunkX, int _chunkZ);

	public abstract Stream GetInputStream(string _dir, int _chunkX, int _chunkZ);

	public abstract void Remove(string _dir, int _chunkX, int _chunkZ);

	public abstract void Close();

	public abstract void ClearCache();

	public abstract void ClearCache(Vector2[] _positionsToSkip);

	public static string MakeFilename(int _chunkX, int _chunkZ)
	{
		return "ch." + _chunkX + "." + _chunkZ + ".7tr";
	}

	public static bool ExtractKey(string _filename, out long _key)
	{
		_key = 0;
		string[] parts = _filename.Split('.');
		int x;
		int z;
		if (parts.Length != 4 || parts[0] != "ch" || !int.TryParse(parts[1], out x) || !int.TryParse(parts[2], out z))
		{
			return false;
		}
		_key = WorldChunkCache.MakeChunkKey(x, z);
		return true;
	}
}
