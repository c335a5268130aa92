/*
 * Keeps every accepted mod in a static dictionary keyed by its ModInfo name and passes the game's
 * lifecycle events to those mods. LoadMods must run first: it fills the dictionary from the sorted
 * subfolders of the Mods folder, and every later call reads that dictionary. LoadItemIcons gathers
 * PNG icons from each mod's ItemIcons folder into the item icon atlas. Each event forwarder walks
 * the same dictionary and skips mods without an ApiInstance. It catches a failing mod's exception
 * so the remaining mods still get the event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Class responsible for loading mods from the game's Mods folder and
/// prioritizing their execution. Forwards engine calls to the registered
/// mods in the order they have been loaded.
/// </summary>
public static class ModManager
{
	/// <summary>
	/// Path to the Mods folder
	/// </summary>
	private static readonly string ModsFolder = Application.platform == RuntimePlatform.OSXPlayer ? Application.dataPath + "/../../Mods" : Application.dataPath + "/../Mods";

	/// <summary>
	/// Mods indexed by their name
	/// </summary>
	private static Dictionary<string, Mod> loadedMods = new Dictionary<string, Mod>();

	/// <summary>
	/// Load all mods
	/// </summary>
	public static void LoadMods()
	{
		// A missing Mods folder is not an error: the dictionary stays empty and every forwarder
		// below does nothing.
		if (!System.IO.Directory.Exists(ModsFolder))
		{
			Log.Out("No Mods folder found, skipping mod loading...");
			return;
		}

		Log.Out("Loading mods...");

		var modFolders = System.IO.Directory.GetDirectories(ModsFolder);
		// Sorting fixes the load order, which also settles duplicates. If folders A_Tools and
		// B_Tools both name their mod Tools, A_Tools is registered and LoadFromFolder skips
		// B_Tools.
		Array.Sort(modFolders);

		foreach (var modFolder in modFolders)
		{
			Log.Out("Loading mod "+Path.GetFileName(modFolder) );

			// The try is per folder, so a mod that throws while loading is logged and the rest
			// still load.
			try
			{
				// Try loading the mod from the mod folder
				var mod = Mod.LoadFromFolder(modFolder);

				if (mod != null)
				{
                    // Add throws on a repeated key; LoadFromFolder already rejects names in use,
                    // and anything else lands in the catch below.
                    loadedMods.Add(mod.ModInfo.Name.Value, mod);
				}
			}
			catch (Exception ex)
			{
				Log.Error("Error loading mod " + Path.GetFileName(modFolder));
				Log.Exception(ex);
			}
		}

		Log.Out("Mod loading complete.");
	}

    public static List<Mod> GetLoadedMods()
    {
        // A new list, so callers can change it without touching the registry.
        return loadedMods.Values.ToList();
    }

    public static bool ModLoaded(string _modName)
    {
        return loadedMods.ContainsKey(_modName);
    }

	/// <summary>
	/// Returns null for a name that was never registered.
	/// </summary>
	public static Mod GetMod(string _modName)
	{
		if (ModLoaded(_modName))
			return loadedMods[_modName];
		return null;
	}

	public static List<Assembly> GetLoadedAssemblies()
	{
		var assemblies = new List<Assembly>();
		foreach (var mod in loadedMods.Values)
		{
			// Mods without an Assembly are left out, so the list can be shorter than the mod
			// count.
			if (mod.Assembly != null)
				assemblies.Add(mod.Assembly);
		}
		return assemblies;
	}

	/// <summary>
	/// Load the item icons of all mods into the item icon atlas
	/// </summary>
	public static void LoadItemIcons()
	{
		var stopwatch = new Stopwatch();
		stopwatch.Start();

		var atlasObject = GameObject.Find("ItemIconAtlas");
		// Both early returns happen before ResetAtlas, so a missing atlas is left as it was.
		if (atlasObject == null)
		{
			Log.Warning("Could not find the item icon atlas object, skipping mod item icons");
			return;
		}

		var atlas = atlasObject.GetComponent<DynamicUIAtlas>();
		if (atlas == null)
		{
			Log.Warning("Could not find the item icon atlas component, skipping mod item icons");
			return;
		}

		atlas.ResetAtlas();

		// Keyed by file name without extension across all mods. If two mods both ship
		// gunPistol.png, Add throws for the later one, the per-file catch logs it and the first
		// mod's icon stays.
		var icons = new Dictionary<string, Texture2D>();
		foreach (var mod in GetLoadedMods())
		{
			try
			{
				var iconFolder = mod.Path + "/ItemIcons";
				if (!System.IO.Directory.Exists(iconFolder))
					continue;

				foreach (var file in System.IO.Directory.GetFiles(iconFolder))
				{
					try
					{
						// The check ignores case, so Icon.PNG is accepted too.
						if (!file.ToLower().EndsWith(".png"))
							continue;

						// The 1x1 size is only a starting point: LoadImage resizes the texture to
						// the decoded image. It returns false for data it can't decode, and that
						// file is then skipped without a log entry.
						var texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
						var added = false;
						try
						{
							if (texture.LoadImage(File.ReadAllBytes(file)))
							{
								icons.Add(Path.GetFileNameWithoutExtension(file), texture);
								added = true;
							}
						}
						finally
						{
							if (!added)
								UnityEngine.Object.Destroy(texture);
						}
					}
					catch (Exception ex)
					{
						Log.Exception(ex);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		if (icons.Count > 0)
		{
			try
			{
				atlas.LoadAdditionalSprites(icons);
				// The textures are destroyed only after LoadAdditionalSprites has returned without
				// an exception.
				foreach (var texture in icons.Values)
					UnityEngine.Object.Destroy(texture);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}

			stopwatch.Stop();
			Log.Out("Loaded {0} mod item icons in {1} ms", icons.Count, stopwatch.ElapsedMilliseconds);
		}

		// Compress runs whenever the atlas was found, even with no mod icons.
		atlas.Compress();
	}

	public static void GameAwake()
	{
		foreach (var mod in loadedMods.Values)
		{
			if (mod.ApiInstance == null)
				continue;
			try
			{
				mod.ApiInstance.GameAwake();
			}
			catch (Exception ex)
			{
				Log.Error("Error in GameAwake in mod '" + mod.ModInfo.Name.Value + "'");
				Log.Exception(ex);
			}
		}
	}

	public static void GameStartDone()
	{
		foreach (var mod in loadedMods.Values)
		{
			if (mod.ApiInstance == null)
				continue;
			try
			{
				mod.ApiInstance.GameStartDone();
			}
			catch (Exception ex)
			{
				Log.Error("Error in GameStartDone in mod '" + mod.ModInfo.Name.Value + "'");
				Log.Exception(ex);
			}
		}
	}

	/// <summary>
	/// Runs in the frame loop, so a mod that throws every frame logs an error every frame.
	/// </summary>
	public static void GameUpdate()
	{
		foreach (var mod in loadedMods.Values)
		{
			if (mod.ApiInstance == null)
				continue;
			try
			{
				mod.ApiInstance.GameUpdate();
			}
			catch (Exception ex)
			{
				Log.Error("Error in GameUpdate in mod '" + mod.ModInfo.Name.Value + "'");
				Log.Exception(ex);
			}
		}
	}

	public static void GameShutdown()
	{
		foreach (var mod in loadedMods.Values)
		{
			if (mod.ApiInstance == null)
				continue;
			try
			{
				mod.ApiInstance.GameShutdown();
			}
			catch (Exception ex)
			{
				Log.Error("Error in GameShutdown in mod '" + mod.ModInfo.Name.Value + "'");
				Log.Exception(ex);
			}
		}
	}

	public static void SavePlayerData(ClientInfo _cInfo, PlayerDataFile _playerDataFile)
	{
		foreach (var mod in loadedMods.Values)
		{
			if (mod.ApiInstance == null)
				continue;
			try
			{
				mod.ApiInstance.SavePlayerData(_cInfo, _playerDataFile);
			}
			catch (Exception ex)
			{
				Log.Error("Error in SavePlayerData in mod '" + mod.ModInfo.Name.Value + "'");
				Log.Exception(ex);
			}
		}
	}

	public static void PlayerLogin(ClientInfo _cInfo, string _compatibilityVersion)
	{
		foreach (var mod in loadedMods.Values)
		{
			if (mod.ApiInstance == null)
				continue;
			try
			{
				mod.ApiInstance.PlayerLogin(_cInfo, _compatibilityVersion);
			}
			catch (Exception ex)
			{
				Log.Error("Error in PlayerLogin in mod '" + mod.ModInfo.Name.Value + "'");
				Log.Exception(ex);
			}
		}
	}

	public static void PlayerSpawning(ClientInfo _cInfo, int _chunkViewDim, PlayerProfile _playerProfile)
	{
		foreach (var mod in loadedMods.Values)
		{
			if (mod.ApiInstance == null)
				continue;
			try
			{
				mod.ApiInstance.PlayerSpawning(_cInfo, _chunkViewDim, _playerProfile);
			}
			catch (Exception ex)
			{
				Log.Error("Error in PlayerSpawning in mod '" + mod.ModInfo.Name.Value + "'");
				Log.Exception(ex);
			}
		}
	}

	public static void PlayerDisconnected(ClientInfo _cInfo, bool _bShutdown)
	{
		foreach (var mod in loadedMods.Values)
		{
			if (mod.ApiInstance == null)
				continue;
			try
			{
				mod.ApiInstance.PlayerDisconnected(_cInfo, _bShutdown);
			}
			catch (Exception ex)
			{
				Log.Error("Error in PlayerDisconnected in mod '" + mod.ModInfo.Name.Value + "'");
				Log.Exception(ex);
			}
		}
	}

	/// <summary>
	/// Passes the chat message to all mods. Returns the name of the first mod that suppressed it, or null.
	/// </summary>
	public static string ChatMessage(ClientInfo _cInfo, EnumGameMessages _type, string _msg, string _mainName, bool _localizeMain, string _secondaryName, bool _localizeSecondary)
	{
		// The first mod returning false ends the loop: with mods A, B and C where B returns false,
		// the result is B's name and C never sees the message. A mod that throws counts as not
		// suppressing.
		foreach (var mod in loadedMods.Values)
		{
			if (mod.ApiInstance == null)
				continue;
			try
			{
				if (!mod.ApiInstance.ChatMessage(_cInfo, _type, _msg, _mainName, _localizeMain, _secondaryName, _localizeSecondary))
					return mod.ModInfo.Name.Value;
			}
			catch (Exception ex)
			{
				Log.Error("Error in ChatMessage in mod '" + mod.ModInfo.Name.Value + "'");
				Log.Exception(ex);
			}
		}
		return null;
	}

	public static void CalcChunkColorsDone(Chunk _chunk)
	{
		foreach (var mod in loadedMods.Values)
		{
			if (mod.ApiInstance == null)
				continue;
			try
			{
				mod.ApiInstance.CalcChunkColorsDone(_chunk);
			}
			catch (Exception ex)
			{
				Log.Error("Error in CalcChunkColorsDone in mod '" + mod.ModInfo.Name.Value + "'");
				Log.Exception(ex);
			}
		}
	}
}
