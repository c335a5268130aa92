using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's log hub: hands every engine log message on to its listeners (the in-game console)
/// and keeps which debug scopes print their debugging output.
/// </summary>
public class Logger
{
	public static readonly Logger Main = new Logger();

	public event Application.LogCallback LogCallbacks;

	private readonly HashSet<string> enabledScopes = new HashSet<string>();

	private Logger()
	{
		Application.logMessageReceived += onLogMessage;
	}

	public void EnableScope(string _scope, bool _enable)
	{
		lock (enabledScopes)
		{
			if (_enable)
			{
				enabledScopes.Add(_scope);
			}
			else
			{
				enabledScopes.Remove(_scope);
			}
		}
	}

	private void onLogMessage(string _msg, string _trace, LogType _type)
	{
		Application.LogCallback callbacks = LogCallbacks;
		if (callbacks != null)
		{
			callbacks(_msg, _trace, _type);
		}
	}
}
