/*
 * Keeps every game preference as a boxed value in arrays indexed by the enum's numeric value,
 * alongside its type, table default and persistence flag. The first use of Instance builds those
 * arrays from the table in initPrefs and then overwrites the persistent ones with whatever
 * PlayerPrefs already holds; loading must come second because it reads the types and flags the
 * table set. Typed getters unbox the current value, and every setter goes through SetObject, which
 * stores the value and notifies the registered listeners. Save writes persistent prefs back to
 * PlayerPrefs, while the XML Save and Load move a chosen list of prefs through a file, with Parse
 * turning text back into values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// All game preferences with their typed defaults. Persistent ones are kept in the engine's
/// PlayerPrefs under the enum name; a list of them can also be saved to and loaded from an XML file.
/// </summary>
public class GamePrefs
{
	/// <summary>
	/// Decides how a pref is read from and written to PlayerPrefs and parsed from text. Bool has no
	/// PlayerPrefs type of its own and is stored as the int 1 or 0.
	/// </summary>
	private enum PrefType
	{
		Int,
		Float,
		String,
		Bool
	}

	/// <summary>
	/// One row of the table in initPrefs. defaultValue is boxed as the C# type matching type (an
	/// int for Int, a float for Float), which the typed getters depend on.
	/// </summary>
	private struct PrefInfo
	{
		public EnumGamePrefs name;
		public PrefType type;
		public object defaultValue;
		public bool persistent;

		public PrefInfo(EnumGamePrefs _name, PrefType _type, object _defaultValue, bool _persistent)
		{
			name = _name;
			type = _type;
			defaultValue = _defaultValue;
			persistent = _persistent;
		}
	}

	/// <summary>
	/// Built on the first read of Instance and kept for the rest of the run.
	/// </summary>
	private static GamePrefs instance;

	// Indexed by the enum value.
	private PrefInfo[] infos;

	/// <summary>
	/// Current value of each pref, at the same index as infos. A value whose boxed type differs
	/// from the pref's type makes the matching getter log an error and return its fallback.
	/// </summary>
	private object[] values;

	/// <summary>
	/// Starts as each row's flag and can be changed later by SetPersistent.
	/// </summary>
	private bool[] persistent;

	/// <summary>
	/// Notified after every change made through SetObject; AddChangeListener keeps each listener in
	/// it only once.
	/// </summary>
	private readonly List<IGamePrefsChangedListener> listeners = new List<IGamePrefsChangedListener>();

	public static GamePrefs Instance
	{
		get
		{
			// Both setup steps finish before instance is assigned, so stored PlayerPrefs already
			// override the defaults when the object is first returned, even when the first use is
			// a static getter.
			if (instance == null)
			{
				GamePrefs gamePrefs = new GamePrefs();
				gamePrefs.initPrefs();
				gamePrefs.loadPlayerPrefs();
				instance = gamePrefs;
			}
			return instance;
		}
	}

	private void initPrefs()
	{
		PrefInfo[] table = new PrefInfo[]
		{
			new PrefInfo(EnumGamePrefs.None, PrefType.String, "", false),
			new PrefInfo(EnumGamePrefs.AdminFileName, PrefType.String, "serveradmin.xml", true),
			new PrefInfo(EnumGamePrefs.AirDropFrequency, PrefType.Int, 72, true),
			new PrefInfo(EnumGamePrefs.AirDropMarker, PrefType.Bool, false, true),
			new PrefInfo(EnumGamePrefs.AutopilotMode, PrefType.Int, 0, false),
			new PrefInfo(EnumGamePrefs.BlockDurabilityModifier, PrefType.Int, 100, true),
			new PrefInfo(EnumGamePrefs.BuildCreate, PrefType.Bool, false, true),
			new PrefInfo(EnumGamePrefs.ConnectToServerIP, PrefType.String, "", true),
			new PrefInfo(EnumGamePrefs.ConnectToServerPort, PrefType.Int, Constants.cDefaultPort, true),
			new PrefInfo(EnumGamePrefs.ControlPanelPassword, PrefType.String, "CHANGEME", true),
			new PrefInfo(EnumGamePrefs.ControlPanelPort, PrefType.Int, 8080, true),
			new PrefInfo(EnumGamePrefs.CreateLevelDim, PrefType.String, "4096", false),
			new PrefInfo(EnumGamePrefs.CreateLevelName, PrefType.String, "My Level", false),
			new PrefInfo(EnumGamePrefs.CreativeMenuEnabled, PrefType.Bool, false, false),
			new PrefInfo(EnumGamePrefs.DayCount, PrefType.Int, 0, true),
			new PrefInfo(EnumGamePrefs.DayLightLength, PrefType.Int, (int)EnumDaylightLength.Level4, true),
			new PrefInfo(EnumGamePrefs.DayNightLength, PrefType.Int, 60, true),
			new PrefInfo(EnumGamePrefs.DebugMenuEnabled, PrefType.Bool, false, false),
			new PrefInfo(EnumGamePrefs.DebugStopEnemiesMoving, PrefType.Bool, false, false),
			new PrefInfo(EnumGamePrefs.DropOnDeath, PrefType.Int, 1, true),
			new PrefInfo(EnumGamePrefs.DropOnQuit, PrefType.Int, 0, true),
			new PrefInfo(EnumGamePrefs.EnemyDifficulty, PrefType.Int, (int)EnumEnemyDifficulty.Normal, true),
			new PrefInfo(EnumGamePrefs.EnemySenseMemory, PrefType.Int, 60, true),
			new PrefInfo(EnumGamePrefs.EnemySpawnMode, PrefType.Int, (int)EnumEnemySpawnMode.Horde, true),
			new PrefInfo(EnumGamePrefs.FragLimit, PrefType.Int, 0, true),
			new PrefInfo(EnumGamePrefs.GameDifficulty, PrefType.Int, (int)EnumGameDifficulty.Normal, true),
			new PrefInfo(EnumGamePrefs.GameMode, PrefType.String, "GameModeSurvival", true),
			new PrefInfo(EnumGamePrefs.GameName, PrefType.String, "My Game", true),
			new PrefInfo(EnumGamePrefs.GameNameClient, PrefType.String, "", false),
			new PrefInfo(EnumGamePrefs.GameVersion, PrefType.String, "", true),
			new PrefInfo(EnumGamePrefs.GameWorld, PrefType.String, "DefaultWorld", true),
			new PrefInfo(EnumGamePrefs.LandClaimDeadZone, PrefType.Int, (int)EnumLandClaimSpacing.Scattered, true),
			new PrefInfo(EnumGamePrefs.LandClaimDecayMode, PrefType.Int, (int)EnumLandClaimDecay.Normal, true),
			new PrefInfo(EnumGamePrefs.LandClaimExpiryTime, PrefType.Int, 3, true),
			new PrefInfo(EnumGamePrefs.LandClaimOfflineDurabilityModifier, PrefType.Int, 4, true),
			new PrefInfo(EnumGamePrefs.LandClaimOnlineDurabilityModifier, PrefType.Int, 4, true),
			new PrefInfo(EnumGamePrefs.LandClaimSize, PrefType.Int, (int)EnumLandClaimSize.Level3, true),
			new PrefInfo(EnumGamePrefs.LootAbundance, PrefType.Int, 100, true),
			new PrefInfo(EnumGamePrefs.LootRespawnDays, PrefType.Int, 30, true),
			new PrefInfo(EnumGamePrefs.MatchLength, PrefType.Int, 0, true),
			new PrefInfo(EnumGamePrefs.MaxSpawnedAnimals, PrefType.Int, 50, true),
			new PrefInfo(EnumGamePrefs.MaxSpawnedZombies, PrefType.Int, 60, true),
			new PrefInfo(EnumGamePrefs.NoGraphicsMode, PrefType.Bool, false, false),
			new PrefInfo(EnumGamePrefs.OptionsAA, PrefType.Int, 1, true),
			new PrefInfo(EnumGamePrefs.OptionsAllowController, PrefType.Bool, true, true),
			new PrefInfo(EnumGamePrefs.OptionsAmbientVolumeLevel, PrefType.Float, 1f, true),
			new PrefInfo(EnumGamePrefs.OptionsBackgroundGlobalOpacity, PrefType.Float, 1f, true),
			new PrefInfo(EnumGamePrefs.OptionsBloom, PrefType.Bool, true, true),
			new PrefInfo(EnumGamePrefs.OptionsCameraRecoil, PrefType.Bool, true, true),
			new PrefInfo(EnumGamePrefs.OptionsDOF, PrefType.Bool, false, true),
			new PrefInfo(EnumGamePrefs.OptionsFieldOfView, PrefType.Int, 65, true),
			new PrefInfo(EnumGamePrefs.OptionsForegroundGlobalOpacity, PrefType.Float, 1f, true),
			new PrefInfo(EnumGamePrefs.OptionsGamma, PrefType.Float, 0.5f, true),
			new PrefInfo(EnumGamePrefs.OptionsGraphicsQuality, PrefType.Int, 2, true),
			new PrefInfo(EnumGamePrefs.OptionsGrassDistance, PrefType.Int, 1, true),
			new PrefInfo(EnumGamePrefs.OptionsHudOpacity, PrefType.Float, 1f, true),
			new PrefInfo(EnumGamePrefs.OptionsHudSize, PrefType.Int, 1, true),
			new PrefInfo(EnumGamePrefs.OptionsImageEffects, PrefType.Bool, true, true),
			new PrefInfo(EnumGamePrefs.OptionsInvertMouse, PrefType.Bool, false, true),
			new PrefInfo(EnumGamePrefs.OptionsLODDistance, PrefType.Float, 0.5f, true),
			new PrefInfo(EnumGamePrefs.OptionsMicVolumeLevel, PrefType.Float, 0.75f, true),
			new PrefInfo(EnumGamePrefs.OptionsMotionBlur, PrefType.Int, 0, true),
			new PrefInfo(EnumGamePrefs.OptionsMouseSensitivity, PrefType.Float, 0.5f, true),
			new PrefInfo(EnumGamePrefs.OptionsMusicVolumeLevel, PrefType.Float, 0.5f, true),
			new PrefInfo(EnumGamePrefs.OptionsObjectBlur, PrefType.Bool, true, true),
			new PrefInfo(EnumGamePrefs.OptionsOverallAudioVolumeLevel, PrefType.Float, 1f, true),
			new PrefInfo(EnumGamePrefs.OptionsPlayerModel, PrefType.String, "function_clouds_noise", true),
			new PrefInfo(EnumGamePrefs.OptionsPlayerModelTexture, PrefType.String, "", true),
			new PrefInfo(EnumGamePrefs.OptionsReflectedShadows, PrefType.Bool, false, true),
			new PrefInfo(EnumGamePrefs.OptionsReflectionQuality, PrefType.Int, 1, true),
			new PrefInfo(EnumGamePrefs.OptionsSSAO, PrefType.Bool, false, true),
			new PrefInfo(EnumGamePrefs.OptionsShadowDistance, PrefType.Int, 1, true),
			new PrefInfo(EnumGamePrefs.OptionsShowCompass, PrefType.Bool, true, true),
			new PrefInfo(EnumGamePrefs.OptionsShowCrosshair, PrefType.Bool, true, true),
			new PrefInfo(EnumGamePrefs.OptionsSunShafts, PrefType.Bool, true, true),
			new PrefInfo(EnumGamePrefs.OptionsTempCelsius, PrefType.Bool, false, true),
			new PrefInfo(EnumGamePrefs.OptionsTextureQuality, PrefType.Int, 0, true),
			new PrefInfo(EnumGamePrefs.OptionsTreeQuality, PrefType.Int, 2, true),
			new PrefInfo(EnumGamePrefs.OptionsUMATextureQuality, PrefType.Int, 1, true),
			new PrefInfo(EnumGamePrefs.OptionsViewDistance, PrefType.Int, 6, true),
			new PrefInfo(EnumGamePrefs.OptionsVoiceChatEnabled, PrefType.Bool, true, true),
			new PrefInfo(EnumGamePrefs.OptionsVoiceVolumeLevel, PrefType.Float, 0.75f, true),
			new PrefInfo(EnumGamePrefs.OptionsVsync, PrefType.Int, 1, true),
			new PrefInfo(EnumGamePrefs.OptionsWaterParticleLimiter, PrefType.Float, 0.5f, true),
			new PrefInfo(EnumGamePrefs.OptionsWaterQuality, PrefType.Int, 1, true),
			new PrefInfo(EnumGamePrefs.PersistentPlayerProfiles, PrefType.Bool, false, true),
			new PrefInfo(EnumGamePrefs.PlayerId, PrefType.String, "", false),
			new PrefInfo(EnumGamePrefs.PlayerKillingMode, PrefType.Int, (int)EnumPlayerKillingMode.KillStrangersOnly, true),
			new PrefInfo(EnumGamePrefs.PlayerName, PrefType.String, "Player", true),
			new PrefInfo(EnumGamePrefs.PlayerPassword, PrefType.String, "", false),
			new PrefInfo(EnumGamePrefs.RebuildMap, PrefType.Bool, false, true),
			new PrefInfo(EnumGamePrefs.SaveGameFolder, PrefType.String, Application.persistentDataPath + "/Saves", false),
			new PrefInfo(EnumGamePrefs.ServerIP, PrefType.String, "", true),
			new PrefInfo(EnumGamePrefs.ServerIsPublic, PrefType.Bool, true, true),
			new PrefInfo(EnumGamePrefs.ServerMaxPlayerCount, PrefType.Int, 8, true),
			new PrefInfo(EnumGamePrefs.ServerName, PrefType.String, "My Game Host", true),
			new PrefInfo(EnumGamePrefs.ServerPassword, PrefType.String, "", true),
			new PrefInfo(EnumGamePrefs.ServerPort, PrefType.Int, Constants.cDefaultPort, true),
			new PrefInfo(EnumGamePrefs.ZombiePlayers, PrefType.Bool, false, true),
			new PrefInfo(EnumGamePrefs.ZombiesRun, PrefType.Int, 0, true)
		};
		// The arrays are sized by the number of enum members and indexed by numeric value, so they
		// fit only while those values run from 0 to count minus 1. An enum member with no table
		// row keeps a default PrefInfo: type Int, null default and value, not persistent. A member
		// listed twice takes its last row.
		int count = Enum.GetValues(typeof(EnumGamePrefs)).Length;
		infos = new PrefInfo[count];
		values = new object[count];
		persistent = new bool[count];
		foreach (PrefInfo info in table)
		{
			int index = (int)info.name;
			infos[index] = info;
			values[index] = info.defaultValue;
			persistent[index] = info.persistent;
		}
	}

	private void loadPlayerPrefs()
	{
		for (int i = 0; i < infos.Length; i++)
		{
			// The PlayerPrefs key is the enum member's name, for example OptionsFieldOfView.
			string key = infos[i].name.ToString();
			// Prefs that are not persistent, or were never saved, keep the table default.
			if (!persistent[i] || !PlayerPrefs.HasKey(key))
			{
				continue;
			}
			switch (infos[i].type)
			{
			case PrefType.Int:
				values[i] = PlayerPrefs.GetInt(key);
				break;
			case PrefType.Float:
				values[i] = PlayerPrefs.GetFloat(key);
				break;
			case PrefType.String:
				values[i] = PlayerPrefs.GetString(key);
				break;
			case PrefType.Bool:
				// Bools come back from their stored int; any nonzero value counts as true.
				values[i] = PlayerPrefs.GetInt(key) != 0;
				break;
			}
		}
	}

	/// <summary>
	/// Writes the persistent prefs to the engine's PlayerPrefs and saves them.
	/// </summary>
	public void Save()
	{
		for (int i = 0; i < infos.Length; i++)
		{
			// Null values, such as those of enum members with no table row, are skipped.
			if (!persistent[i] || values[i] == null)
			{
				continue;
			}
			string key = infos[i].name.ToString();
			switch (infos[i].type)
			{
			case PrefType.Int:
				// Because the typed getters do the writing, a value boxed as the wrong type is
				// logged and saved as the getter's fallback: 0, 0, empty string or false.
				PlayerPrefs.SetInt(key, GetInt((EnumGamePrefs)i));
				break;
			case PrefType.Float:
				PlayerPrefs.SetFloat(key, GetFloat((EnumGamePrefs)i));
				break;
			case PrefType.String:
				PlayerPrefs.SetString(key, GetString((EnumGamePrefs)i));
				break;
			case PrefType.Bool:
				PlayerPrefs.SetInt(key, GetBool((EnumGamePrefs)i) ? 1 : 0);
				break;
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes the given prefs to an XML file as &lt;property name="..." value="..."/&gt; elements.
	/// </summary>
	public void Save(string _filename, List<EnumGamePrefs> _prefs)
	{
		XmlDocument doc = new XmlDocument();
		doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
		XmlElement root = doc.CreateElement("ServerSettings");
		doc.AppendChild(root);
		foreach (EnumGamePrefs pref in _prefs)
		{
			XmlElement property = doc.CreateElement("property");
			property.SetAttribute("name", pref.ToString());
			object value = values[(int)pref];
			// Floats are formatted with Utils.StandardCulture so Parse reads them back under the
			// same culture rules. Bools come out as True or False, which bool.Parse accepts. Prefs
			// are written whether or not they are persistent.
			property.SetAttribute("value", value is float ? ((float)value).ToString(Utils.StandardCulture) : Convert.ToString(value, Utils.StandardCulture));
			root.AppendChild(property);
		}
		// XmlDocument.Save does not create folders, so the file's folder is made first;
		// CreateDirectory does nothing when the folder already exists.
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_filename)));
		doc.Save(_filename);
	}

	/// <summary>
	/// Sets every pref named in an XML file written by Save(file, prefs); a missing file changes nothing.
	/// </summary>
	public void Load(string _filename)
	{
		if (!File.Exists(_filename))
		{
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.Load(_filename);
		// The root element's name is not checked. Only its child elements named property are read,
		// and other nodes such as comments are passed over.
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			XmlElement property = node as XmlElement;
			if (property == null || property.Name != "property")
			{
				continue;
			}
			EnumGamePrefs pref;
			// Enum.TryParse also accepts a number, so a name such as 5 selects the member with
			// that value.
			if (!Enum.TryParse(property.GetAttribute("name"), out pref))
			{
				Log.Warning("Unknown game pref '{0}' in {1}", property.GetAttribute("name"), _filename);
				continue;
			}
			// Values are set one at a time, so if Parse throws on a bad value, the properties
			// before it stay set and the exception leaves Load. Each set also notifies the
			// listeners.
			SetObject(pref, Parse(pref, property.GetAttribute("value")));
		}
	}

	/// <summary>
	/// Turns text into a value of the pref's type; throws if the text does not parse.
	/// </summary>
	public static object Parse(EnumGamePrefs _eProperty, string _val)
	{
		// The pref's table type picks the parser. Example: for OptionsGamma the text 0.5 becomes
		// the float 0.5f, for OptionsVsync 1 becomes the int 1, and Bool prefs take True or false
		// in any case. String prefs get the text as it is.
		switch (Instance.infos[(int)_eProperty].type)
		{
		case PrefType.Int:
			return int.Parse(_val, Utils.StandardCulture);
		case PrefType.Float:
			return Utils.ParseFloat(_val);
		case PrefType.Bool:
			return bool.Parse(_val);
		default:
			return _val;
		}
	}

	public static object GetDefault(EnumGamePrefs _eProperty)
	{
		// The table default, unchanged by later sets; null for an enum member with no table row.
		return Instance.infos[(int)_eProperty].defaultValue;
	}

	public static object GetObject(EnumGamePrefs _eProperty)
	{
		return Instance.values[(int)_eProperty];
	}

	public static string GetString(EnumGamePrefs _eProperty)
	{
		try
		{
			return (string)Instance.values[(int)_eProperty];
		}
		catch (InvalidCastException)
		{
			Log.Error("Pref Cast is String Error: " + _eProperty);
			return string.Empty;
		}
	}

	public static int GetInt(EnumGamePrefs _eProperty)
	{
		try
		{
			// Unboxing needs the exact type. GetInt on a Float pref such as OptionsGamma throws
			// InvalidCastException here, which is logged and answered with 0.
			return (int)Instance.values[(int)_eProperty];
		}
		catch (InvalidCastException)
		{
			Log.Error("Pref Cast is Int Error: " + _eProperty);
			return 0;
		}
	}

	public static float GetFloat(EnumGamePrefs _eProperty)
	{
		try
		{
			return (float)Instance.values[(int)_eProperty];
		}
		catch (InvalidCastException)
		{
			Log.Error("Pref Cast is Float Error: " + _eProperty);
			return 0f;
		}
	}

	public static bool GetBool(EnumGamePrefs _eProperty)
	{
		try
		{
			return (bool)Instance.values[(int)_eProperty];
		}
		catch (InvalidCastException)
		{
			Log.Error("Pref Cast is Bool Error: " + _eProperty);
			return false;
		}
	}

	/// <summary>
	/// Stores the value and tells every change listener which pref changed.
	/// </summary>
	public static void SetObject(EnumGamePrefs _eProperty, object _value)
	{
		GamePrefs gamePrefs = Instance;
		// No type check is done, so storing an int in a Float pref makes later GetFloat calls log
		// and return 0. Listeners are told even when the new value equals the old one.
		gamePrefs.values[(int)_eProperty] = _value;
		// A copy, since a listener may remove itself while being told.
		foreach (IGamePrefsChangedListener listener in gamePrefs.listeners.ToArray())
		{
			listener.OnGamePrefChanged(_eProperty);
		}
	}

	/// <summary>
	/// Overload resolution picks the box type, so Set(pref, 1) stores an int and a Float pref needs
	/// Set(pref, 1f).
	/// </summary>
	public static void Set(EnumGamePrefs _eProperty, int _value)
	{
		SetObject(_eProperty, _value);
	}

	public static void Set(EnumGamePrefs _eProperty, float _value)
	{
		SetObject(_eProperty, _value);
	}

	public static void Set(EnumGamePrefs _eProperty, string _value)
	{
		SetObject(_eProperty, _value);
	}

	public static void Set(EnumGamePrefs _eProperty, bool _value)
	{
		SetObject(_eProperty, _value);
	}

	/// <summary>
	/// A pref that is not persistent is left out of Save().
	/// </summary>
	public static void SetPersistent(EnumGamePrefs _eProperty, bool _bPersistent)
	{
		// Only Save reads this flag afterwards. Turning it on does not load a value stored earlier
		// in PlayerPrefs, because those were read once when Instance was built.
		Instance.persistent[(int)_eProperty] = _bPersistent;
	}

	public static void AddChangeListener(IGamePrefsChangedListener _listener)
	{
		// Contains compares with Equals, so a listener already registered is not added again and
		// is never notified twice for one change.
		if (!Instance.listeners.Contains(_listener))
		{
			Instance.listeners.Add(_listener);
		}
	}

	public static void RemoveChangeListener(IGamePrefsChangedListener _listener)
	{
		// Removing a listener that was never added does nothing.
		Instance.listeners.Remove(_listener);
	}
}
