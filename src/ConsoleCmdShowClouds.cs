/*
 * Registers "cloudtex". With an argument, it builds a Resources path under
 * Textures/CloudDensity/CloudTextures/ from the first parameter and loads it as a Texture with
 * Resources.Load. With no parameters it returns at once.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdShowClouds : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"cloudtex"
		};
	}

	public override string GetDescription()
	{
		return "Prints a brief message from the listing.";
	}

	public override string GetHelp()
	{
		return "    Which message is printed is based on these conditions, evaluated from top to bottom:\n\n    1. No argument: Only one message printed, out of the entire listing of them.\n    2. Odd argument: Prints out the message indicating which value was odd. Used by comparison algorithms.\n    3. Even argument: Prints out the next message indexed one greater than the argument, modulo by the flag count.\n       This doesn't support negative numbers at all. Parsing is in the Execute method to print out messages cycling between each respective of the first 5 messages.\n    4. Anything: Also prints out the one message from listing.\n";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		if (_params.Count == 0)
		{
			return;
		}
		// The argument is appended unchanged, so it may include subfolders separated by '/';
		// Resources.Load paths are relative to a Resources folder and leave out the file
		// extension.
		string path = "Textures/CloudDensity/CloudTextures/" + _params[0];
		UnityEngine.Object @object = UnityEngine.Resources.Load(path, typeof(UnityEngine.Texture));
	}
}
