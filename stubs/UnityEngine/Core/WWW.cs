// Stands in for the engine (UnityEngine): a download; file:// URLs read the file, any other URL fails (no network).
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private readonly byte[] bytes;

		public string error { get; }

		public bool isDone => true;

		public override bool keepWaiting => false;

		public WWW(string _url)
		{
			if (!_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				error = "Cannot connect to destination host";
				return;
			}
			string path = Uri.UnescapeDataString(_url.Substring("file://".Length));
			if (path.Length > 2 && path[0] == '/' && path[2] == ':')
			{
				path = path.Substring(1);
			}
			try
			{
				bytes = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				error = "Couldn't open file " + path + ": " + e.Message;
			}
		}

		// The image is not decoded: nothing is drawn.
		public Texture2D texture => bytes == null ? null : new Texture2D(2, 2);

		public void Dispose()
		{
		}
	}
}
