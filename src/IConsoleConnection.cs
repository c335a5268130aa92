/*
 * Output side of a console connection. It takes single lines, batches of lines, and log messages
 * with a trace and a Unity LogType. Through EnableLogLevel, each log type can be switched on or
 * off for the connection.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IConsoleConnection
{
	void SendLines(List<string> _output);

	void SendLine(string _text);

	void SendLog(string _msg, string _trace, LogType _type);

	void EnableLogLevel(LogType _type, bool _enable);

	string GetDescription();
}
