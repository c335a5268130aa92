/*
 * Console command that prints the game and compatibility version constants, then one line per
 * loaded mod with its name and version. 'unknown' is shown for a mod whose version entry is null.
 */
using System.Collections.Generic;

public class ConsoleCmdVersion : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[]
		{
			"version"
		};
	}

	public override string GetDescription()
	{
		return "Outputs game version.";
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Game Version: " + Constants.cVersion + " Compatibility Version: " + Constants.cCompatibilityVersion);
		// The using block disposes the list enumerator once every mod has been printed.
		using (List<Mod>.Enumerator enumerator = ModManager.GetLoadedMods().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Mod mod = enumerator.Current;
				SdtdConsole instance = SingletonMonoBehaviour<SdtdConsole>.Instance;
				string modName = mod.ModInfo.Name.Value;
				string version;
				if (mod.ModInfo.Version != null)
				{
					version = mod.ModInfo.Version.Value;
				}
				else
				{
					version = "unknown";
				}
				instance.Output("Mod " + modName + ", Version " + version);
			}
		}
	}
}
