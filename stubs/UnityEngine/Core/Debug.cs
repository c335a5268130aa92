// Stands in for the engine (UnityEngine): log messages to the console (and to Application.logMessageReceived); drawing helpers draw nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object _message)
		{
			Write(_message, LogType.Log);
		}

		public static void LogWarning(object _message)
		{
			Write(_message, LogType.Warning);
		}

		public static void LogError(object _message)
		{
			Write(_message, LogType.Error);
		}

		public static void LogException(Exception _exception)
		{
			string text = _exception.GetType().Name + ": " + _exception.Message;
			Console.Error.WriteLine(_exception.ToString());
			Application.RaiseLog(text, _exception.StackTrace ?? string.Empty, LogType.Exception);
		}

		public static void DrawLine(Vector3 _start, Vector3 _end, Color _color = default(Color), float _duration = 0f, bool _depthTest = true)
		{
		}

		/// <summary>
		/// Log and warning text goes to standard output and every other type to standard error;
		/// unlike the engine, nothing is written to a player log file.
		/// </summary>
		private static void Write(object _message, LogType _type)
		{
			string text = _message == null ? "Null" : _message.ToString();
			if (_type == LogType.Log || _type == LogType.Warning)
			{
				Console.Out.WriteLine(text);
			}
			else
			{
				Console.Error.WriteLine(text);
			}
			Application.RaiseLog(text, null, _type);
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
