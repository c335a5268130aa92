// Plays the engine's part: builds the scenes the engine would load, with the game's own classes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UMA;
using UnityEngine;

/// <summary>
/// The game's scenes: the dedicated server's first scene, the client's splash, and "MainMenu".
/// The game's classes are named by their names, as the engine's scene files do: one that is not in
/// the build yet is left out (and logged), so each joins its scene as it lands. The NGUI windows
/// come from the scene text of Windows.cs.
/// </summary>
public static class Scenes
{
	public const string Dedicated = "Dedicated";

	public const string Splash = "Splash";

	public const string MainMenu = "MainMenu";

	private static readonly Assembly game = typeof(Log).Assembly;

	private static readonly Assembly engine = typeof(GameObject).Assembly;

	private static Transform resources;

	public static void Build(string _name)
	{
		EngineLoop.ResourceHandler = Resource;
		switch (_name)
		{
		case Dedicated:
			buildCommon();
			GameObject dedi = new GameObject("GameManager");
			Add(dedi, "MainMenuMonoDedi");
			Add(dedi, "GameManager");
			break;
		case Splash:
			camera();
			GameObject splash = new GameObject("SplashScreen");
			splash.SetActive(false);
			GameObject panel = new GameObject("WdwSplashScreen");
			panel.transform.parent = splash.transform;
			Add(panel, "NGuiPanelFade");
			GameObject loading = new GameObject("Loading");
			loading.transform.parent = splash.transform;
			loading.AddComponent<UILabel>();
			loading.SetActive(false);
			Component script = Add(splash, "SplashScreenScript");
			Set(script, "wdwSplashScreen", panel.transform);
			Set(script, "transformLoading", loading.transform);
			splash.SetActive(true);
			break;
		case MainMenu:
			buildCommon();
			GameObject menu = new GameObject("GameManager");
			Component gameManager = Add(menu, "GameManager");
			Component mainMenu = Add(menu, "MainMenuMono");
			registerWindows(gameManager, mainMenu);
			break;
		default:
			Debug.LogError("Scenes: no scene " + _name);
			break;
		}
	}

	// The camera, the character generator's libraries (the UMA base that the profile creator finds
	// by name), the NGUI windows, the window managers, the editor's selection boxes and the console.
	private static void buildCommon()
	{
		camera();
		new GameObject("KinaGirlBase", typeof(UMAGenerator), typeof(SlotLibrary), typeof(OverlayLibrary), typeof(RaceLibrary));
		Dictionary<string, GameObject> objects = Load(Windows.Text);
		GameObject ngui = objects["NGUI"];
		List<Transform> wdws = new List<Transform>();
		foreach (Transform child in ngui.transform)
		{
			if (child.name.StartsWith("Wdw"))
			{
				child.gameObject.SetActive(false);
				wdws.Add(child);
			}
		}
		Type nguiManager = game.GetType("NGUIWindowManager");
		Set(nguiManager != null ? ngui.GetComponent(nguiManager) : null, "Windows", wdws.ToArray());
		ngui.SetActive(true);
		objects["GUI"].SetActive(true);
		Add(new GameObject("GUIWindowManager"), "GUIWindowManager");
		Add(new GameObject("SelectionBoxManager"), "SelectionBoxManager");
		Add(new GameObject("SdtdConsole"), "SdtdConsole");
		Add(new GameObject("MeshDescriptionCollection"), "MeshDescriptionCollection");
	}

	private static void camera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
	}

	// The windows of the GUI window manager: one for each NGUI window (opening it shows that
	// window), then each kind of window the game has, made as the game makes it (with the game
	// manager, the message box's listener, or nothing); a kind replaces the NGUI window of its id.
	private static void registerWindows(Component _gameManager, Component _mainMenu)
	{
		Type managerType = game.GetType("GUIWindowManager");
		Type windowType = game.GetType("GUIWindow");
		Type nguiType = game.GetType("GUIWindowNGUI");
		UnityEngine.Object manager = managerType != null ? UnityEngine.Object.FindObjectOfType(managerType) : null;
		if (manager == null || nguiType == null)
		{
			Debug.LogWarning("Scenes: no GUI windows (GUIWindowManager, GUIWindowNGUI are not in the build yet)");
			return;
		}
		MethodInfo add = managerType.GetMethod("Add");
		Type enumType = game.GetType("EnumNGUIWindow");
		foreach (object value in Enum.GetValues(enumType))
		{
			add.Invoke(manager, new object[] { Activator.CreateInstance(nguiType, value) });
		}
		Type callbackType = game.GetType("IGUIWindowMessageBoxCallback");
		foreach (Type type in game.GetTypes())
		{
			if (type.IsAbstract || type == nguiType || !windowType.IsAssignableFrom(type) || type.Name == "XUiWindowGroup" || type.Name == "GUIWindowConsole")
			{
				continue;
			}
			object[] args = null;
			if (_gameManager != null && type.GetConstructor(new Type[] { _gameManager.GetType() }) != null)
			{
				args = new object[] { _gameManager };
			}
			else if (callbackType != null && type.GetConstructor(new Type[] { callbackType }) != null)
			{
				args = new object[] { _mainMenu };
			}
			else if (type.GetConstructor(Type.EmptyTypes) != null)
			{
				args = new object[0];
			}
			if (args == null)
			{
				continue;
			}
			try
			{
				add.Invoke(manager, new object[] { Activator.CreateInstance(type, args) });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogWarning("Scenes: window " + type.Name + " could not be made: " + e.InnerException.Message);
			}
		}
	}

	// A prefab of the engine's Resources folder (Windows.Resources): made once and kept, as assets
	// outlive the scenes; a path without one has none.
	public static UnityEngine.Object Resource(string _path, Type _type)
	{
		if (resources == null)
		{
			GameObject root = Load(Windows.Resources)["Resources"];
			UnityEngine.Object.DontDestroyOnLoad(root);
			resources = root.transform;
		}
		Transform prefab = resources.Find(_path);
		return prefab != null ? prefab.gameObject : null;
	}

	// Adds the game's component of that name; null when it is not in the build.
	public static Component Add(GameObject _go, string _typeName)
	{
		Type type = game.GetType(_typeName);
		if (type == null)
		{
			Debug.LogWarning("Scenes: " + _typeName + " is not in the build yet");
			return null;
		}
		return _go.AddComponent(type);
	}

	// Sets a field the way the scene file sets it before the component wakes.
	private static void Set(Component _component, string _field, object _value)
	{
		if (_component != null)
		{
			field(_component.GetType(), _field).SetValue(_component, _value);
		}
	}

	private static FieldInfo field(Type _type, string _name)
	{
		for (Type t = _type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(_name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				return f;
			}
		}
		throw new ArgumentException("Scenes: " + _type.Name + " has no field " + _name);
	}

	/// <summary>
	/// Builds the objects a scene text describes, one a line: "path | Component Component{field=value;...}".
	/// A path's objects are made as needed; a "-" before a name makes that object start inactive.
	/// A value is a number, true/false, text, or @path: that object as the field's type needs it
	/// (GameObject, Transform or one of its components; an array or list joins its values by ",", none for an empty one).
	/// Components of types not in the build are left out. Every root is returned by name.
	/// </summary>
	public static Dictionary<string, GameObject> Load(string _text)
	{
		Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
		Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();
		List<KeyValuePair<Component, string>> fields = new List<KeyValuePair<Component, string>>();
		foreach (string raw in _text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line[0] == '#')
			{
				continue;
			}
			int bar = line.IndexOf('|');
			GameObject go = make(bar < 0 ? line : line.Substring(0, bar).Trim(), objects, roots);
			if (bar < 0)
			{
				continue;
			}
			foreach (string spec in components(line.Substring(bar + 1)))
			{
				int brace = spec.IndexOf('{');
				string typeName = brace < 0 ? spec : spec.Substring(0, brace);
				Type type = game.GetType(typeName) ?? engine.GetType(typeName) ?? engine.GetType("UnityEngine." + typeName);
				if (type == null)
				{
					Debug.LogWarning("Scenes: " + typeName + " is not in the build yet");
					continue;
				}
				Component c = go.GetComponent(type) ?? go.AddComponent(type);
				if (brace >= 0)
				{
					fields.Add(new KeyValuePair<Component, string>(c, spec.Substring(brace + 1, spec.Length - brace - 2)));
				}
			}
		}
		foreach (KeyValuePair<Component, string> pair in fields)
		{
			foreach (string assignment in pair.Value.Split(';'))
			{
				int eq = assignment.IndexOf('=');
				FieldInfo f = field(pair.Key.GetType(), assignment.Substring(0, eq).Trim());
				f.SetValue(pair.Key, value(f.FieldType, assignment.Substring(eq + 1).Trim(), objects));
			}
		}
		return roots;
	}

	private static GameObject make(string _path, Dictionary<string, GameObject> _objects, Dictionary<string, GameObject> _roots)
	{
		string path = string.Empty;
		GameObject parent = null;
		foreach (string part in _path.Split('/'))
		{
			bool inactive = part.StartsWith("-");
			string name = inactive ? part.Substring(1) : part;
			path = path.Length == 0 ? name : path + "/" + name;
			GameObject go;
			if (!_objects.TryGetValue(path, out go))
			{
				go = new GameObject(name);
				if (parent == null)
				{
					// Roots wait inactive until the scene is set up.
					go.SetActive(false);
					_roots[name] = go;
				}
				else
				{
					go.transform.parent = parent.transform;
				}
				_objects[path] = go;
			}
			if (inactive)
			{
				go.SetActive(false);
			}
			parent = go;
		}
		return parent;
	}

	// The component specs of a line, split at blanks outside braces.
	private static List<string> components(string _specs)
	{
		List<string> list = new List<string>();
		int depth = 0;
		int start = 0;
		for (int i = 0; i <= _specs.Length; i++)
		{
			char c = i < _specs.Length ? _specs[i] : ' ';
			if (c == '{')
			{
				depth++;
			}
			else if (c == '}')
			{
				depth--;
			}
			else if (c == ' ' && depth == 0)
			{
				if (i > start)
				{
					list.Add(_specs.Substring(start, i - start));
				}
				start = i + 1;
			}
		}
		return list;
	}

	private static object value(Type _type, string _text, Dictionary<string, GameObject> _objects)
	{
		if (_type.IsArray)
		{
			string[] items = _text.Length == 0 ? new string[0] : _text.Split(',');
			Array array = Array.CreateInstance(_type.GetElementType(), items.Length);
			for (int i = 0; i < items.Length; i++)
			{
				array.SetValue(value(_type.GetElementType(), items[i].Trim(), _objects), i);
			}
			return array;
		}
		if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>))
		{
			return Activator.CreateInstance(_type, value(_type.GetGenericArguments()[0].MakeArrayType(), _text, _objects));
		}
		if (_text.StartsWith("@"))
		{
			GameObject go = _objects[_text.Substring(1)];
			if (_type == typeof(GameObject))
			{
				return go;
			}
			return _type == typeof(Transform) ? go.transform : go.GetComponent(_type);
		}
		if (_type == typeof(string))
		{
			return _text;
		}
		if (_type.IsEnum)
		{
			return Enum.Parse(_type, _text);
		}
		return Convert.ChangeType(_text, _type, CultureInfo.InvariantCulture);
	}
}
