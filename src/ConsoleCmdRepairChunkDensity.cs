/*
 * Checks or repairs density danglers in the chunk that contains a world x/z position. With two
 * arguments it runs a density check. A third argument of "fix" repairs the chunk and marks it
 * modified so it is saved later. Any exception is caught and written to the log instead of the
 * console.
 */
using System;
using System.Collections.Generic;

public class ConsoleCmdRepairChunkDensity : ConsoleCmdAbstract
{
	public override string GetDescription()
	{
		return "Check if a desired chunk has any danglers and can repair said chunk if desired";
	}

	public override string GetHelp()
	{
		return "Usage:\n  1. rcd <xPos> <zPos> fix\n  2. rcd <xPos> <zPos>\n1. The first command will check the chunk at the specified worldspace xPos and zPos\n   (use decimal numbers) for density danglers and attempt to fix them.\n2. The second command will check the chunk at the specified worldspace xPos and zPos\n   for density danglers without attempting to fix them.\n";
	}

	public override string[] GetCommands()
	{
		return new string[]
		{
			"repairchunkdensity",
			"rcd"
		};
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		try
		{
			// Accepts "rcd 100 -250" or "rcd 100 -250 fix"; one argument, or four or more, is
			// rejected.
			if (_params.Count < 2 || _params.Count > 3)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("This command requires two or three arguments but instead received: " + _params.Count + ".");
				return;
			}
			int x = int.MinValue;
			int z = int.MinValue;
			// int.TryParse rejects fractional values, so "12.5" fails to parse.
			bool parsedX = int.TryParse(_params[0], out x);
			bool parsedZ = int.TryParse(_params[1], out z);
			if (!parsedX || !parsedZ)
			{
				SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Could not parse worldspace x and z coordinates from supplied parameters.");
			}
			else
			{
				// Height 0 is passed, so only x and z select the chunk; the result is null when no
				// chunk is loaded at that position.
				Chunk chunk = GameManager.Instance.World.GetChunkFromWorldPos(x, 0, z) as Chunk;
				if (chunk == null)
				{
					SingletonMonoBehaviour<SdtdConsole>.Instance.Output("chunk is null, command will not proceed.");
				}
				else if (_params.Count == 3)
				{
					// The comparison ignores case, so "FIX" also triggers the repair.
					if (_params[2].ToLower() != "fix")
					{
						SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Argument specified is invalid. Please use either nothing at all or the word 'fix' after the xPos and zPos arguments.");
					}
					else
					{
						chunk.RepairDensities();
						// Flagging the chunk as modified is what puts the repaired densities into
						// the next save.
						chunk.isModified = true;
						SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Executed repair attempt on chunk! Chunk will automatically save within the next couple of minutes (or when exiting the game).");
					}
				}
				else
				{
					bool densitiesOk = chunk.CheckDensities(true);
				}
			}
		}
		catch (Exception e)
		{
			Log.Out("Command could not be executed, encountered an exception: " + e);
		}
	}
}
