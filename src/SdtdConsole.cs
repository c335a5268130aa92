using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

/// <summary>
/// The game's console: holds every console command of the game's and the mods' assemblies under
/// each of its names (any case), runs a typed command line for its sender (the local game, a
/// remote client, or a connection such as the web control panel) after checking the sender's
/// permission, and hands the command's output back to that sender.
/// </summary>
public class SdtdConsole : SingletonMonoBehaviour<SdtdConsole>
{
	private List<IConsoleCommand> commands;

	private Dictionary<string, IConsoleCommand> commandsByName;

	// Lines of the command being run; null while none runs.
	private List<string> output;

	private readonly Queue<KeyValuePair<string, IConsoleConnection>> asyncCommands = new Queue<KeyValuePair<string, IConsoleConnection>>();

	// The connections' commands run on the main thread, one frame after they arrived.
	protected void Update()
	{
		while (true)
		{
			KeyValuePair<string, IConsoleConnection> entry;
			lock (asyncCommands)
			{
				if (asyncCommands.Count == 0)
				{
					return;
				}
				entry = asyncCommands.Dequeue();
			}
			CommandSenderInfo senderInfo = default(CommandSenderInfo);
			senderInfo.NetworkConnection = entry.Value;
			entry.Value.SendLines(execute(entry.Key, senderInfo));
		}
	}

	/// <summary>
	/// Adds a line to the output of the command being run (to the log when none runs).
	/// </summary>
	public void Output(string _line)
	{
		if (output != null)
		{
			output.Add(_line);
		}
		else
		{
			Log.Out(_line);
		}
	}

	/// <summary>
	/// Runs the command line now, for the remote client _cInfo or (null) for the local game, and
	/// returns its output.
	/// </summary>
	public List<string> ExecuteSync(string _command, ClientInfo _cInfo)
	{
		CommandSenderInfo senderInfo = default(CommandSenderInfo);
		senderInfo.IsLocalGame = _cInfo == null;
		senderInfo.RemoteClientInfo = _cInfo;
		return execute(_command, senderInfo);
	}

	/// <summary>
	/// Runs the command line on the main thread for the connection (any thread may call this);
	/// the output goes to the connection.
	/// </summary>
	public void ExecuteAsync(string _command, IConsoleConnection _sender)
	{
		lock (asyncCommands)
		{
			asyncCommands.Enqueue(new KeyValuePair<string, IConsoleConnection>(_command, _sender));
		}
	}

	public IConsoleCommand GetCommand(string _name)
	{
		registerCommands();
		IConsoleCommand command;
		commandsByName.TryGetValue(_name.ToLowerInvariant(), out command);
		return command;
	}

	/// <summary>
	/// Every command once, sorted by its first name.
	/// </summary>
	public List<IConsoleCommand> GetCommands()
	{
		registerCommands();
		return commands;
	}

	// Done on first use, once the mods are loaded. A name that several commands give goes to one
	// that has no other name (ConsoleCmdSelfExp has only "se", which saveworld and spawnentity also
	// list), else to the first by type name (showgameprefs and showgamestats, whose usage texts
	// spell "sgp" and "sgs", before setgamepref and setgamestat).
	private void registerCommands()
	{
		if (commands != null)
		{
			return;
		}
		commands = new List<IConsoleCommand>();
		commandsByName = new Dictionary<string, IConsoleCommand>();
		List<Assembly> assemblies = ModManager.GetLoadedAssemblies();
		assemblies.Insert(0, typeof(SdtdConsole).Assembly);
		foreach (Assembly assembly in assemblies)
		{
			Type[] types = assembly.GetTypes();
			Array.Sort(types, (_a, _b) => string.CompareOrdinal(_a.FullName, _b.FullName));
			foreach (Type type in types)
			{
				if (typeof(IConsoleCommand).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type.GetConstructor(Type.EmptyTypes) != null)
				{
					commands.Add((IConsoleCommand)Activator.CreateInstance(type));
				}
			}
		}
		// OrderBy keeps the type name order among commands with as many names.
		foreach (IConsoleCommand command in commands.OrderBy(_command => _command.GetCommands().Length))
		{
			foreach (string name in command.GetCommands())
			{
				IConsoleCommand other;
				if (commandsByName.TryGetValue(name.ToLowerInvariant(), out other))
				{
					Log.Warning("Console command name '{0}' of {1} is already taken by {2}", name, command.GetType().Name, other.GetType().Name);
					continue;
				}
				commandsByName.Add(name.ToLowerInvariant(), command);
			}
		}
		commands.Sort((_a, _b) => string.Compare(_a.GetCommands()[0], _b.GetCommands()[0], StringComparison.OrdinalIgnoreCase));
	}

	private List<string> execute(string _command, CommandSenderInfo _senderInfo)
	{
		List<string> outer = output;
		output = new List<string>();
		try
		{
			List<string> parameters = splitParameters(_command);
			if (parameters.Count == 0)
			{
				return output;
			}
			string name = parameters[0];
			parameters.RemoveAt(0);
			IConsoleCommand command = GetCommand(name);
			if (command == null)
			{
				Output("*** ERROR: unknown command '" + name + "'");
			}
			else if (_senderInfo.RemoteClientInfo != null && !isAllowed(command, _senderInfo.RemoteClientInfo))
			{
				Output("*** ERROR: Executing command '" + name + "' denied: you do not have permission");
				Log.Out("Denied command '{0}' of {1}", _command, _senderInfo.RemoteClientInfo);
			}
			else if (_senderInfo.RemoteClientInfo != null && command.IsExecuteOnClient)
			{
				// The client runs it itself, with its output in its own console.
				_senderInfo.RemoteClientInfo.SendPackage(new NetPackageConsoleCmdClient(_command.Trim(), true));
			}
			else
			{
				Log.Out("Executing command '{0}' by {1}", _command.Trim(), describe(_senderInfo));
				try
				{
					command.Execute(parameters, _senderInfo);
				}
				catch (Exception e)
				{
					Output("*** ERROR: Executing command '" + name + "' failed: " + e.Message);
					Log.Exception(e);
				}
			}
			return output;
		}
		finally
		{
			// A command run by a command hands its lines on to the outer one's sender too.
			if (outer != null)
			{
				outer.AddRange(output);
			}
			output = outer;
		}
	}

	// A command that the admin file lists needs that level, any other its own default level.
	private bool isAllowed(IConsoleCommand _command, ClientInfo _cInfo)
	{
		AdminTools adminTools = GameManager.Instance.adminTools;
		string[] names = _command.GetCommands();
		if (adminTools.IsPermissionDefinedForCommand(names))
		{
			return adminTools.CommandAllowedFor(names, _cInfo.playerId);
		}
		return _command.DefaultPermissionLevel >= adminTools.GetAdminToolsClientInfo(_cInfo.playerId).PermissionLevel;
	}

	private static string describe(CommandSenderInfo _senderInfo)
	{
		if (_senderInfo.RemoteClientInfo != null)
		{
			return "client " + _senderInfo.RemoteClientInfo;
		}
		return (_senderInfo.NetworkConnection != null) ? _senderInfo.NetworkConnection.GetDescription() : "the local game";
	}

	// Words split by spaces; "double quotes" hold a parameter with spaces.
	private static List<string> splitParameters(string _command)
	{
		List<string> parameters = new List<string>();
		StringBuilder word = new StringBuilder();
		bool quoted = false;
		bool inWord = false;
		foreach (char c in _command)
		{
			if (c == '"')
			{
				quoted = !quoted;
				inWord = true;
			}
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (inWord)
				{
					parameters.Add(word.ToString());
					word.Length = 0;
					inWord = false;
				}
			}
			else
			{
				word.Append(c);
				inWord = true;
			}
		}
		if (inWord)
		{
			parameters.Add(word.ToString());
		}
		return parameters;
	}
}
