using System;
using System.IO;

public partial class GameStartupHelper
{
	// Sets the game prefs that a world generation file (-worldgenfile=NAME, in the game's Data/Config or a full path) lists as <property name="..." value="..."/>.
	private bool LoadWorldGenOptions(string _file)
	{
		string path = Path.IsPathRooted(_file) ? _file : Utils.GetGameDir("Data/Config") + "/" + _file;
		if (!File.Exists(path))
		{
			HandleCommadlineError("worldgenfile", _file);
			return false;
		}
		try
		{
			GamePrefs.Instance.Load(path);
		}
		catch (Exception e)
		{
			HandleCommadlineError("worldgenfile", _file, e);
			return false;
		}
		Log.Out("World generation options loaded from " + path);
		return true;
	}
}
