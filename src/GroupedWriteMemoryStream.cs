/*
 * The one output stream of a region file access: it collects a chunk's data and, when closed,
 * writes it into the chunk's region file. It can be reused for the next chunk afterwards.
 */
using System.IO;

public class GroupedWriteMemoryStream : MemoryStream
{
	private RegionFileAccessMultipleChunks regionFileAccess;

	private string dir;

	private int chunkX;

	private int chunkZ;

	public void PrepareForWriteOnRegion(RegionFileAccessMultipleChunks _access, string _dir, int _chunkX, int _chunkZ)
	{
		this.SetLength(0);
		this.regionFileAccess = _access;
		this.dir = _dir;
		this.chunkX = _chunkX;
		this.chunkZ = _chunkZ;
	}

	protected override void Dispose(bool _disposing)
	{
		if (this.regionFileAccess != null)
		{
			this.regionFileAccess.Write(this.dir, this.chunkX, this.chunkZ, this.GetBuffer(), (int)this.Length);
			this.regionFileAccess = null;
		}
	}
}
