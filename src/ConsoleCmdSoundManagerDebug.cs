/*
 * Registers a console command named "soundmanager" and supplies the description shown for it in
 * the console's command listing.
 */
using System.Collections.Generic;

public class ConsoleCmdSoundManagerDebug : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"soundmanager"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
	}

	public override string GetDescription()
	{
		return "Enable sound manager debug mode.";
	}
}
