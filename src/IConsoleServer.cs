/*
 * Console server that can send lines and Unity log messages and can disconnect.
 */
using UnityEngine;

public interface IConsoleServer
{
	void Disconnect();

	void SendLine(string _line);

	void SendLog(string _msg, string _trace, LogType _type);
}
