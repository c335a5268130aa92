// Stands in for the engine (UnityEngine): frame time; the EngineLoop advances it.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Starts when this class is first initialized, not when the application starts as in
		/// Unity.
		/// </summary>
		private static readonly Stopwatch clock = Stopwatch.StartNew();

		private static float levelLoadTime;

		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static int frameCount { get; private set; }

		public static float timeScale { get; set; } = 1f;

		public static float timeSinceLevelLoad => time - levelLoadTime;

		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

		internal static void BeginFrame(float _deltaTime)
		{
			frameCount++;
			deltaTime = _deltaTime * timeScale;
			time += deltaTime;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = time;
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			levelLoadTime = 0f;
		}
	}
}
