// Stands in for the engine (UnityEngine): the running program: platform from the OS, game folders, Quit and LoadLevel through the EngineLoop.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string searchedFrom;

		private static string foundDir;

		public delegate void LogCallback(string _condition, string _stackTrace, LogType _type);

		// Raised for every Debug.Log* message.
		public static event LogCallback logMessageReceived;

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows())
				{
					return RuntimePlatform.WindowsPlayer;
				}
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isEditor => false;

		public static bool isPlaying => true;

		public static string loadedLevelName { get; internal set; } = string.Empty;

		public static string dataPath => GameDir() + "/Data";

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_USER_DIR");
				if (string.IsNullOrEmpty(path))
				{
					path = GameDir() + "/UserData";
				}
				Directory.CreateDirectory(path);
				return path.Replace('\\', '/');
			}
		}

		public static void Quit()
		{
			EngineLoop.Quit();
		}

		public static void LoadLevel(string _name)
		{
			EngineLoop.LoadLevel(_name);
		}

		internal static void RaiseLog(string _condition, string _stackTrace, LogType _type)
		{
			LogCallback callback = logMessageReceived;
			if (callback != null)
			{
				callback(_condition, _stackTrace ?? Environment.StackTrace, _type);
			}
		}

		// $GAME_DIR, else the first folder holding Data/Config at or above the current folder, then above the program.
		private static string GameDir()
		{
			string dir = Environment.GetEnvironmentVariable("GAME_DIR");
			if (string.IsNullOrEmpty(dir))
			{
				// The search is remembered for the folder it started from.
				string current = Directory.GetCurrentDirectory();
				if (current != searchedFrom)
				{
					foundDir = FindUp(current) ?? FindUp(AppContext.BaseDirectory) ?? current;
					searchedFrom = current;
				}
				dir = foundDir;
			}
			return Path.GetFullPath(dir).TrimEnd('/', '\\').Replace('\\', '/');
		}

		private static string FindUp(string _start)
		{
			for (DirectoryInfo dir = new DirectoryInfo(_start); dir != null; dir = dir.Parent)
			{
				if (Directory.Exists(Path.Combine(dir.FullName, "Data", "Config")))
				{
					return dir.FullName;
				}
			}
			return null;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		LinuxPlayer = 13
	}
}
