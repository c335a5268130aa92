using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of a console connection: keeps which log types the connection is sent (all at first).
/// </summary>
public abstract class ConsoleConnectionAbstract : IConsoleConnection
{
	private readonly HashSet<LogType> disabledLogLevels = new HashSet<LogType>();

	public abstract void SendLines(List<string> _output);

	public abstract void SendLine(string _text);

	public abstract void SendLog(string _msg, string _trace, LogType _type);

	public abstract string GetDescription();

	public void EnableLogLevel(LogType _type, bool _enable)
	{
		lock (disabledLogLevels)
		{
			if (_enable)
			{
				disabledLogLevels.Remove(_type);
			}
			else
			{
				disabledLogLevels.Add(_type);
			}
		}
	}

	// Log messages come from any thread.
	protected bool IsLogLevelEnabled(LogType _type)
	{
		lock (disabledLogLevels)
		{
			return !disabledLogLevels.Contains(_type);
		}
	}
}
