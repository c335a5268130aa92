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
		using (List<Mod>.Enumerator enumerator = ModManager.GetLoadedMods().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Mod mod = enumerator.Current;
				SdtdConsole instance = SingletonMonoBehaviour<SdtdConsole>.Instance;
				string str = "Mod ";
				string value = mod.ModInfo.Name.Value;
				string str2 = ", Version ";
				string text;
				if (mod.ModInfo.Version != null)
				{
					text = mod.ModInfo.Version.Value;
				}
				else
				{
					text = "unknown";
				}
				instance.Output(str + value + str2 + text);
			}
		}
	}
}
