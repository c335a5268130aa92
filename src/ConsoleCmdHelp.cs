/*
 * Console command help prints the console's command list in one of four ways, chosen by the first
 * argument. With no argument it lists everything. A command name shows that command's help, a
 * number shows a page of 20, and any other text lists the lines that hold it. Every list line is
 * built by ListLine, so searching and listing see the same text.
 */
using System.Collections.Generic;

public class ConsoleCmdHelp : ConsoleCmdAbstract
{
	private struct Replace
	{
		public string Text;

		public string Replacement;

		public Replace(string _text, string _replacement)
		{
			Text = _text;
			Replacement = _replacement;
		}
	}

	private Dictionary<string, Replace> descDict = new Dictionary<string, Replace>();

	public override string[] GetCommands()
	{
		return new string[1]
		{
			Utils.Intern("help")
		};
	}

	public override int DefaultPermissionLevel => 1000;

	public override string GetDescription()
	{
		return "Lists available commands and shows their descriptions.";
	}

	public override string GetHelp()
	{
		return "Usage:\n  1. help\n  2. help [command] (lists help on a specific command)\n  3. help [searchterm] (lists all commands containing the search term)\n  4. help [page#](lists commands on the specified page)\n1. Lists basic help and all available commands.\n2. Lists help and details of a specific command.\n3. Lists all available commands that contain the provided term.\n";
	}

	/// <summary>
	/// Page size for the numbered listing; page N starts at index (N-1)*20 and holds up to 20
	/// commands.
	/// </summary>
	private const int cPageSize = 20;

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		SdtdConsole console = SingletonMonoBehaviour<SdtdConsole>.Instance;
		List<IConsoleCommand> commands = console.GetCommands();
		if (_params.Count == 0)
		{
			console.Output("*** Generic Console Help ***");
			console.Output("To get help on a command, a page of the list or the commands holding a term, type");
			console.Output("    help <command | page# | searchterm>");
			console.Output("*** List of Commands ***");
			commands.ForEach(_c => console.Output(ListLine(_c)));
			return;
		}
		// Command names are tried before page numbers, so a command whose name is a number would
		// shadow that page.
		IConsoleCommand command = console.GetCommand(_params[0]);
		if (command != null)
		{
			console.Output("*** Command: " + string.Join(" ", command.GetCommands()) + " ***");
			// Commands with no help text fall back to their one-line description.
			console.Output(command.GetHelp() ?? command.GetDescription());
			return;
		}
		int page;
		if (int.TryParse(_params[0], out page))
		{
			// Ceiling division: 45 commands give (45+19)/20 = 3 pages, and an empty list gives 0
			// pages, so every page number is rejected.
			int pages = (commands.Count + cPageSize - 1) / cPageSize;
			if (page < 1 || page > pages)
			{
				console.Output("Page " + page + " does not exist, there are " + pages + " pages.");
				return;
			}
			console.Output("*** List of Commands, page " + page + " of " + pages + " ***");
			// The count is clipped for the last page: page 3 of 45 starts at index 40 and takes
			// Min(20, 5) = 5 commands.
			commands.GetRange((page - 1) * cPageSize, System.Math.Min(cPageSize, commands.Count - (page - 1) * cPageSize)).ForEach(_c => console.Output(ListLine(_c)));
			return;
		}
		// The search ignores case and runs over the whole list line, so words in a description
		// match as well as command names.
		List<IConsoleCommand> found = commands.FindAll(_c => ListLine(_c).IndexOf(_params[0], System.StringComparison.OrdinalIgnoreCase) >= 0);
		if (found.Count == 0)
		{
			console.Output("No command matches '" + _params[0] + "'.");
			return;
		}
		console.Output("*** Commands holding '" + _params[0] + "' ***");
		found.ForEach(_c => console.Output(ListLine(_c)));
	}

	private static string ListLine(IConsoleCommand _command)
	{
		// A null description becomes empty and trailing whitespace, including newlines, is
		// dropped, so each command stays on one line.
		return " " + string.Join(" ", _command.GetCommands()) + " => " + (_command.GetDescription() ?? string.Empty).TrimEnd();
	}
}
