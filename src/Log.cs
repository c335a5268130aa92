using System;
using System.Diagnostics;

/// <summary>
/// The game's log: timestamped lines handed to the engine's log (and so to the console).
/// Safe to call from any thread.
/// </summary>
public static class Log
{
	private static readonly Stopwatch uptime = Stopwatch.StartNew();

	private static string prefix(string _level)
	{
		return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + " " + (uptime.ElapsedMilliseconds / 1000.0).ToString("0.000", Utils.StandardCulture) + " " + _level + " ";
	}

	public static void Out(string _msg)
	{
		UnityEngine.Debug.Log(prefix("INF") + _msg);
	}

	public static void Out(string _format, params object[] _args)
	{
		Out(string.Format(_format, _args));
	}

	public static void Warning(string _msg)
	{
		UnityEngine.Debug.LogWarning(prefix("WRN") + _msg);
	}

	public static void Warning(string _format, params object[] _args)
	{
		Warning(string.Format(_format, _args));
	}

	public static void Error(string _msg)
	{
		UnityEngine.Debug.LogError(prefix("ERR") + _msg);
	}

	public static void Error(string _format, params object[] _args)
	{
		Error(string.Format(_format, _args));
	}

	public static void Exception(Exception _e)
	{
		UnityEngine.Debug.LogError(prefix("EXC") + _e);
	}
}
