// Stands in for the engine (UnityEngine): the screen as plain values; nothing is shown.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1280;

		public static int height { get; private set; } = 720;

		public static bool fullScreen { get; set; }

		public static bool lockCursor { get; set; }

		public static Resolution[] resolutions => new Resolution[] { new Resolution { width = width, height = height, refreshRate = 60 } };

		/// <summary>
		/// Takes effect at once, unlike Unity, which switches when the current frame ends.
		/// </summary>
		public static void SetResolution(int _width, int _height, bool _fullscreen)
		{
			width = _width;
			height = _height;
			fullScreen = _fullscreen;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }

		public int refreshRate { get; set; }

		public override string ToString()
		{
			return width + " x " + height + " @ " + refreshRate + "Hz";
		}
	}
}
