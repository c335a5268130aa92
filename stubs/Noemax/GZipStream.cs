// Stands in for Noemax.GZip: its GZipStream hands on to System.IO.Compression.GZipStream.
using System.IO;
using System.IO.Compression;

namespace Noemax.GZip
{
	public class GZipStream : System.IO.Compression.GZipStream
	{
		public GZipStream(Stream _stream, CompressionMode _mode) : base(_stream, _mode)
		{
		}

		public GZipStream(Stream _stream, CompressionMode _mode, bool _leaveOpen) : base(_stream, _mode, _leaveOpen)
		{
		}
	}
}
