/*
 * Stores each chunk as its own .7tr file in the given directory, with names built and parsed by
 * RegionFileAccessAbstract helpers. Nothing is cached, so Close and both ClearCache overloads do
 * nothing.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;


public class RegionFileAccessSingleChunks: RegionFileAccessAbstract
{
    public RegionFileAccessSingleChunks()
        : base()
    {
    }
    public override void ReadDirectory(string _dir, HashSet<long> _chunksList)
    {
        if (_dir != null)
        {
            if (!Directory.Exists(_dir))
            {
                Directory.CreateDirectory(_dir);
            }
            else
            {
                DirectoryInfo d = new DirectoryInfo(_dir);
                FileInfo[] files = d.GetFiles("*.7tr");
                for (int i = 0; i < files.Length; i++)
                {
                    long key = 0;
                    // Files whose name ExtractKey cannot turn into a chunk key are skipped.
                    if (RegionFileAccessAbstract.ExtractKey(files[i].Name, out key))
                        _chunksList.Add(key);
                }
            }
        }
    }

    public override Stream GetOutputStream(string _dir, int _chunkX, int _chunkZ)
    {
        string filename = _dir + "/" + RegionFileAccessAbstract.MakeFilename(_chunkX, _chunkZ);
        // FileMode.Create truncates an existing chunk file. The caller owns the returned buffered
        // stream and must dispose it to flush the data.
        return new BufferedStream(new FileStream(filename, FileMode.Create));
    }

    public override Stream GetInputStream(string _dir, int _chunkX, int _chunkZ)
    {
        string filename = _dir + "/" + RegionFileAccessAbstract.MakeFilename(_chunkX, _chunkZ);
        return Utils.OpenFile(filename);
    }

    public override void Remove(string _dir, int _chunkX, int _chunkZ)
    {
        string filename = _dir + "/" + RegionFileAccessAbstract.MakeFilename(_chunkX, _chunkZ);
        Utils.FileDelete(filename);
    }

    public override void Close()
    {
    }

    public override void ClearCache()
    {
    }

    public override void ClearCache(Vector2[] _positionsToSkip)
    {
    }
}
