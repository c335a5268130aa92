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
}
