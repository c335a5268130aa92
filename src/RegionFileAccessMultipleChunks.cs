/*
 * Stores world chunks in region files that each hold a 32 by 32 block of chunks, and picks the
 * region by floor division of the chunk coordinates. Region files are opened lazily and kept in
 * cachedRegions by directory and region coordinate, under a lock, until ClearCache or Close saves
 * their headers and closes them. Reads and writes go through two stream objects owned by this
 * instance, so callers get the same object back on every call of the same kind. A static routine
 * moves per-chunk .7tr files into region files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class RegionFileAccessMultipleChunks : RegionFileAccessSingleChunks
{
    /// <summary>
    /// Position of a chunk inside its region, with each axis in the range 0 to 31.
    /// </summary>
    private struct MemLocation
    {
        public int localX;
        public int localZ;
    }

    private MemLocation GetMemLocation(int _chunkX, int _chunkZ)
    {
        MemLocation loc = default(MemLocation);
        // Non-negative coordinates take the plain remainder, so chunk 33 maps to 1. Negative ones
        // use 31 minus the absolute remainder, which also stays within 0 to 31.
        loc.localX = (_chunkX < 0) ? 31 - Math.Abs(_chunkX % 32) : _chunkX % 32;
        loc.localZ = (_chunkZ >= 0) ? _chunkZ % 32 : 31 - Math.Abs(_chunkZ % 32);
        return loc;
    }
    public override Stream GetOutputStream(string _dir, int _chunkX, int _chunkZ)
    {
        // The same groupedWriteStream is aimed at this region and chunk on every call, so all
        // callers share one output stream.
        groupedWriteStream.PrepareForWriteOnRegion(this, _dir, _chunkX, _chunkZ);
        return groupedWriteStream;
    }

    public override Stream GetInputStream(string _dir, int _chunkX, int _chunkZ)
    {
        // Floor division keeps negative chunks in negative regions: chunk -1 gives region -1 and
        // chunk 33 gives region 1, where integer division would put -1 in region 0.
        int rX = (int)Math.Floor((double)_chunkX / 32);
        int rZ = (int)Math.Floor((double)_chunkZ / 32);

        RegionFile rf = GetOrCreateRegionFileData(rX, rZ, _dir);
        
        MemLocation memData = GetMemLocation(_chunkX, _chunkZ);
        // The chunk is read into the one shared stream that every GetInputStream call returns.
        rf.ReadData(memData.localX, memData.localZ, sharedMemoryStreamInstance);
        

        // Seek to begining
        sharedMemoryStreamInstance.Position = 0;
        return sharedMemoryStreamInstance;
    }

    public void Write(string _dir, int _chunkX, int _chunkZ, byte[] _buf, int _bufLength)
    {
        int regionX = (int)Math.Floor((double)_chunkX / 32);
        int regionZ = (int)Math.Floor((double)_chunkZ / 32);

        RegionFile regionFile = GetOrCreateRegionFileData(regionX, regionZ, _dir);
        // The global chunk coordinates are passed on here, not the region-local ones that
        // GetMemLocation computes for reads.
        regionFile.WriteData(_chunkX, _chunkZ, _bufLength, 0, _buf, true);

    }

    private int ReadInt24(byte[] _bytes)
    {
        // Combines the first three bytes little-endian, so {0x01, 0x02, 0x03} gives 0x030201.
        // Bytes past index 2 are ignored.
        return _bytes[0] | (_bytes[1] << 8) | (_bytes[2] << 16);
    }

    public override void Remove(string _dir, int _chunkX, int _chunkZ)
    {
        int rX = (int)Math.Floor((double)_chunkX / 32);
        int rZ = (int)Math.Floor((double)_chunkZ / 32);

        // The region file is opened and cached even if it was not loaded before, just to remove
        // one chunk.
        RegionFile rf = GetOrCreateRegionFileData(rX, rZ, _dir);
        rf.RemoveChunk(_chunkX, _chunkZ);
    }

    private GroupedWriteMemoryStream groupedWriteStream;
    private SharedMemoryStream sharedMemoryStreamInstance;

    /// <summary>
    /// Open region files keyed first by directory, then by region coordinate. Every access holds a
    /// lock on this dictionary.
    /// </summary>
    private Dictionary<string, Dictionary<Vector2, RegionFile>> cachedRegions = new Dictionary<string, Dictionary<Vector2, RegionFile>>();

    public RegionFileAccessMultipleChunks()
    {
        groupedWriteStream = new GroupedWriteMemoryStream();
        sharedMemoryStreamInstance = new SharedMemoryStream();
    }

    public static string regionFileExt = ".7rg";

    public override void ReadDirectory(string _dir, HashSet<long> _chunksList)
    {
        if (_dir != null)
        {
            // A missing directory is created and lists no chunks. A null directory is ignored.
            if (!Directory.Exists(_dir))
            {
                Directory.CreateDirectory(_dir);
            } else
            {
                DirectoryInfo d = new DirectoryInfo(_dir);
                foreach (FileInfo f in d.GetFiles("*" + regionFileExt))
                {
                    // A name such as r.-2.5.7rg loses its r. prefix and extension and becomes
                    // -2.5, which gives region -2, 5. A name without two numeric parts makes the
                    // parsing throw.
                    string regionCoord = Path.GetFileNameWithoutExtension(f.Name.Replace("r.", string.Empty));
                    int regionX = Convert.ToInt32(regionCoord.Split(new char[] { '.' })[0]);
                    int regionZ = Convert.ToInt32(regionCoord.Split(new char[] { '.' })[1]);


                    RegionFile rf = GetOrCreateRegionFileData(regionX, regionZ, _dir);

                    // Checks all 1024 chunk slots of the region and lists only those with both a
                    // positive size and a positive compression value.
                    for (int cx = regionX * 32 ; cx < regionX * 32 + 32; cx++)
                    {
                        for (int cz = regionZ * 32; cz < regionZ * 32 + 32; cz++)
                        {
                            short size;
                            byte compression;
                            rf.GetLocationInfo(cx, cz, out size, out compression);
                            if (size > 0 && compression > 0) //No data, fileEntry just says the data was flushed back to disk (or just no data)
                                _chunksList.Add(WorldChunkCache.MakeChunkKey(cx, cz));
                        }
                    }
                }
            }
        }
    }

    private RegionFile GetOrCreateRegionFileData(int _rX, int _rZ, string _dir)
    {
        // The lock makes the lookup and the add one step, so two threads cannot open the same
        // region twice.
        lock (cachedRegions)
        {
            Dictionary<Vector2, RegionFile> regionCache = null;
            if (!cachedRegions.ContainsKey(_dir))
            {
                regionCache = new Dictionary<Vector2, RegionFile>();
                cachedRegions.Add(_dir, regionCache);
            }
            else
            {
                regionCache = cachedRegions[_dir];
            }

            Vector2 positionKey = new Vector2(_rX, _rZ);

            if (!regionCache.ContainsKey(positionKey))
            {
                RegionFile rf = new RegionFile(_dir, _rX, _rZ);
                regionCache.Add(positionKey, rf);
                return rf;
            }

            return regionCache[positionKey];
        }
    }

    public override void Close()
    {
        // Closing just flushes and closes every cached region through ClearCache.
        ClearCache();
    }

    public static bool NeedsConversation(string _dir)
    {
        // Returns true when any per-chunk .7tr file remains. DirectoryInfo.GetFiles throws if the
        // directory does not exist.
        DirectoryInfo d = new DirectoryInfo(_dir);
        return d.GetFiles("*.7tr").Length > 0;
    }

    public delegate void ConversionCallback(float value);
    public static void ConvertChunkFilesToRegionFile(ConversionCallback _callback, string _dir)
    {
        // Regions are collected in a local dictionary rather than cachedRegions, because this
        // method is static and closes them all itself at the end.
        Dictionary<Vector2, RegionFile> convertedFilesPerRegion = new Dictionary<Vector2, RegionFile>();

        DirectoryInfo d = new DirectoryInfo(_dir);

        if (!d.Exists)
        {
            return;
        }

        FileInfo[] files = d.GetFiles("*.7tr");
        float filesLenght = files.Length;
        int counter = 0;

        foreach (FileInfo f in files)
        {
            // A name such as ch.3.-4.7tr reduces to 3.-4, which gives chunk 3, -4 and, by floor
            // division, region 0, -1.
            string chunkCoord = f.Name.Replace("ch.", string.Empty).Replace(".7tr", string.Empty);
            int chunkX = Convert.ToInt32(chunkCoord.Split(new char[] { '.' })[0]);
            int chunkZ = Convert.ToInt32(chunkCoord.Split(new char[] { '.' })[1]);

            int regionX = (int)Math.Floor((double)chunkX / 32);
            int regionZ = (int)Math.Floor((double)chunkZ / 32);

            Vector2 positionKey = new Vector2(regionX, regionZ);
            RegionFile region;
            if (!convertedFilesPerRegion.ContainsKey(positionKey))
            {
                region = new RegionFile(_dir, regionX, regionZ);
                convertedFilesPerRegion.Add(positionKey,region);
            }


            // Each source file is read into memory, closed and deleted, and then its bytes go to
            // the region file.
            FileStream fs = File.Open(f.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
            int size = (int)fs.Length;
            byte[] buff = new byte[size];
            int bytesRead = fs.Read(buff, 0, size);
            fs.Close();

            f.Delete();

            convertedFilesPerRegion[positionKey].WriteData(chunkX, chunkZ, size, 0, buff, false);


            counter++;
            if(_callback != null)
            {
                // Progress is the fraction of files done, so after 3 of 4 files the callback gets
                // 0.75. The float length keeps the division from truncating.
                float percentDone = (counter / filesLenght);
                _callback.Invoke(percentDone);
            }
        }

        foreach(var region in convertedFilesPerRegion.Values)
        {
            // Each header is saved once per region, after all of its chunks are written and before
            // the region is closed.
            region.SaveHeaderData();
            region.Close();
        }

    }

    public override void ClearCache()
    {
        lock (cachedRegions)
        {
            // Saves and closes every region in every directory, then drops all cache entries.
            foreach (var regionCache in cachedRegions.Values)
            {
                foreach (var region in regionCache.Values)
                {
                    region.SaveHeaderData();
                    region.Close();
                }
            }

            cachedRegions.Clear();
        }
    }

    public override void ClearCache(Vector2[] _positionsToSkip)
    {
        lock (cachedRegions)
        {
            foreach (var regionCache in cachedRegions.Values)
            {
                // The keys are copied to a list because regions are removed inside this loop,
                // which would break enumeration over the live key collection.
                foreach (var regionPos in new List<Vector2>(regionCache.Keys))
                {
                    bool skipPosition = false;

                    for (int i = 0; i < _positionsToSkip.Length; i++)
                    {
                        // Skip positions match region coordinates in any directory. Per-directory
                        // dictionaries stay in cachedRegions even when emptied.
                        if (regionPos == _positionsToSkip[i])
                        {
                            skipPosition = true;
                            break;
                        }
                    }

                    if (!skipPosition)
                    {
                        var region = regionCache[regionPos];
                        region.SaveHeaderData();
                        region.Close();
                        regionCache.Remove(regionPos);
                    }
                }
            }
        }
    }
}
