/*
 * Console command loglevel turns forwarding of log messages to the sender's network connection on
 * or off, either for one Unity log type or for all five. It refuses senders in a local game and
 * senders connected as remote clients, so it only runs for senders that are neither. It needs
 * exactly two arguments, a level name and a boolean.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdLogLevel : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[1]
		{
			Utils.Intern("loglevel")
		};
	}

	public override string GetDescription()
	{
		return "Enable/disable log from server to client";
	}

	public override string GetHelp()
	{
		return "Usage:\n  1. loglevel [log | log&stacktrace | warn | error | all] [true | false]\nEnable / disable logging from server to client in any level, filter any any you what, default is all level.";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		// Local-game senders and remote clients are both turned away with the same advice to use
		// the dedicated server's console.
		if (_senderInfo.IsLocalGame || _senderInfo.RemoteClientInfo != null)
		{
			SdtdConsole.Instance.Output("Logging to client not supported, instead open the dedicated servers console");
			return;
		}
		if (_params.Count != 2)
		{
			SdtdConsole.Instance.Output("Wrong number of arguments, expected 2.");
			return;
		}
		// Assert is only a starting value: each accepted level either overwrites it or sets
		// allLevels, and any other word returns in the default case.
		LogType logLevel = LogType.Assert;
		bool allLevels = false;
		// Matching ignores case through ToLower, and log&stacktrace selects LogType.Exception.
		switch (_params[0].ToLower())
		{
		case "all":
			allLevels = true;
			break;
		case "log":
			logLevel = LogType.Log;
			break;
		case "log&stacktrace":
			logLevel = LogType.Exception;
			break;
		case "warn":
			logLevel = LogType.Warning;
			break;
		case "error":
			logLevel = LogType.Error;
			break;
		default:
			SdtdConsole.Instance.Output("Invalid first argument: '" + _params[0] + "' is not a valid level.");
			return;
		}
		bool enabled;
		try
		{
			// ParseParamBool reports an unusable value with an ArgumentException, which is caught
			// here to print a message and stop.
			enabled = ConsoleHelper.ParseParamBool(_params[1]);
		}
		catch (ArgumentException)
		{
			SdtdConsole.Instance.Output("Invalid value for enabled : " + _params[1] + ".");
			return;
		}
		// all sets each of the five Unity log types, Assert included, to the same state, while a
		// single level changes only that one; for example, warn true enables Warning alone.
		if (allLevels)
		{
			SdtdConsole.Instance.Output(((!enabled) ? "Disabling" : "Enabling") + " logging to client for all log levels.");
			_senderInfo.NetworkConnection.EnableLogLevel(LogType.Assert, enabled);
			_senderInfo.NetworkConnection.EnableLogLevel(LogType.Error, enabled);
			_senderInfo.NetworkConnection.EnableLogLevel(LogType.Exception, enabled);
			_senderInfo.NetworkConnection.EnableLogLevel(LogType.Log, enabled);
			_senderInfo.NetworkConnection.EnableLogLevel(LogType.Warning, enabled);
		}
		else
		{
			SdtdConsole.Instance.Output(((!enabled) ? "Disabling" : "Enabling") + " logging to client for log level " + logLevel.ToString() + " only.");
			_senderInfo.NetworkConnection.EnableLogLevel(logLevel, enabled);
		}
	}
}
