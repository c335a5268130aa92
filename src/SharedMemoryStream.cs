/*
 * A memory stream that is filled again for every chunk read; closing it keeps it usable.
 */
using System.IO;

public class SharedMemoryStream : MemoryStream
{
	protected override void Dispose(bool _disposing)
	{
	}
}
