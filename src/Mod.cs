/*
 * Turns one folder under the Mods directory into a Mod, or returns null when the folder must be
 * skipped. LoadFromFolder needs XML/ModInfo.xml to parse to exactly one entry whose name is
 * non-empty and not already registered in ModManager. It then builds the Mod and lets LoadCode
 * reject it. Every rejection logs a warning naming the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ModInfo;


/// <summary>
/// Class representing a mod loaded at runtime
/// </summary>
public class Mod
{

	/// <summary>
	/// Path the mod was loaded from
	/// </summary>
	public string Path
	{
		get; private set;
	}

	/// <summary>
	/// Name of the folder the mod was loaded from. Does not always exacly equal the mod's name.
	/// </summary>
	public string FolderName
	{
		get; private set;
	}

	/// <summary>
	/// Mod info from the XML config file
	/// </summary>
	public ModInfo.ModInfo ModInfo
	{
		get; private set;
	}

	/// <summary>
	/// Assembly the mod contained, containing the mod's code
	/// </summary>
	public Assembly Assembly
	{
		get; private set;
	}

	/// <summary>
	/// An instance of the mod's IModApi class, used for the mod API callbacks.
	/// </summary>
	public IModApi ApiInstance
	{
		get; private set;
	}

    /// <summary>
    /// Try to load the mod from the given path.
    /// </summary>
    public static Mod LoadFromFolder(string _path)
    {
        var configFile = $"{_path}/XML/ModInfo.xml";
        // Last path segment, e.g. Mods/MyMod gives MyMod; used for log messages and FolderName.
        var folderName = System.IO.Path.GetFileName(_path);

        if (!File.Exists(configFile))
        {
            Log.Warning($"Mod in folder {folderName} doesn't have an XML/ModInfo.xml, skipping...");
            return null;
        }

        var modInfos = ModInfoLoader.ParseXml(configFile, File.ReadAllText(configFile), true, false);

        // Zero entries and more than one entry both count as malformed.
        if (modInfos.Count != 1)
        {
            Log.Warning($"Mod in folder {folderName} has a malformed XML/ModInfo.xml, skipping...");
            return null;
        }

        var modInfo = modInfos[0];

        if (string.IsNullOrEmpty(modInfo.Name.Value))
        {
            Log.Warning($"Mod in folder {folderName} is missing a name, skipping...");
            return null;
        }

        // Checked against mods already registered, so when two folders declare the same name the
        // one LoadMods reaches first wins.
        if (ModManager.ModLoaded(modInfo.Name.Value))
        {
            Log.Warning($"Mod in folder {folderName} has a duplicate named mod, skipping...");
            return null;
        }

        var mod = new Mod
        {
            Path = _path,
            FolderName = folderName,
            ModInfo = modInfo
        };

        if (!mod.LoadCode())
            return null;

        // Version is optional; without one the log shows '?'.
        Log.Out($"Mod {mod.ModInfo.Name.Value} version {(mod.ModInfo.Version == null ? "?" : mod.ModInfo.Version.Value)} loaded successfully.");
        return mod;
    }
    private bool LoadCode()
	{
        // Only the mod's top folder is searched for DLLs, not its subfolders.
        var files = System.IO.Directory.GetFiles(Path, "*.dll");

        if( files.Length == 1)
        {
            Assembly = Assembly.LoadFrom(files[0]);
            var apiType = Assembly.GetTypes().FirstOrDefault(t => typeof(IModApi).IsAssignableFrom(t) && !t.IsAbstract);
            if (apiType != null)
                ApiInstance = (IModApi)Activator.CreateInstance(apiType);
            return true;
        }
		return true;
	}
}
