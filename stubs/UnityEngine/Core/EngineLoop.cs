// Stands in for the engine (UnityEngine): the stand-in's own frame loop (not engine API); it plays the engine's part for scripts, coroutines, Destroy and level loads.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Called by Application.LoadLevel after the old level's objects are gone; builds the named scene.
		public static Action<string> LoadLevelHandler;

		// Asked by Resources.Load for a path that has no file: the prefabs the Player makes.
		public static Func<string, Type, Object> ResourceHandler;

		public static bool QuitRequested;

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();

		private static readonly List<Coroutine> coroutines = new List<Coroutine>();

		private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

		private static bool inFrame;

		private static string pendingLevel;

		private static bool pendingTeardown;

		private static double lastFrameTime = -1;

		// One frame advanced by the real time since the last one (at most 0.1 s).
		public static void RunFrame()
		{
			double now = Time.realtimeSinceStartup;
			// The cap is fixed here rather than read from a time setting, so a 0.5 s stall
			// advances Time by only 0.1 s; the first frame has no previous one and counts as 0.02
			// s.
			float deltaTime = lastFrameTime < 0 ? 0.02f : (float)Math.Min(now - lastFrameTime, 0.1);
			lastFrameTime = now;
			RunFrame(deltaTime);
		}

		public static void RunFrame(float _deltaTime)
		{
			inFrame = true;
			try
			{
				Time.BeginFrame(_deltaTime);
				List<MonoBehaviour> scripts = ActiveScripts();
				foreach (MonoBehaviour script in scripts)
				{
					if (!script.started && Live(script))
					{
						script.started = true;
						if (Messages.Call(script, Messages.For(script.GetType()).Start) is IEnumerator routine)
						{
							StartCoroutine(script, routine);
						}
					}
				}
				// FixedUpdate runs exactly once a frame with the frame's own delta, whereas the
				// engine runs it on a fixed timestep zero or more times per frame; no physics step
				// or collision message happens between these sends.
				Send(scripts, s => s.FixedUpdate);
				Send(scripts, s => s.Update);
				StepCoroutines(false);
				Send(scripts, s => s.LateUpdate);
				// OnGUI is sent once a frame with no GUI event, where the engine sends it once per
				// event, at least once for layout and once for repaint.
				Send(scripts, s => s.OnGUI);
				StepCoroutines(true);
				RunDestroys();
			}
			finally
			{
				inFrame = false;
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
			if (pendingTeardown)
			{
				DestroyAll();
			}
		}

		public static void Reset()
		{
			DestroyAll();
			gameObjects.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingLevel = null;
			QuitRequested = false;
			lastFrameTime = -1;
			Resources.Clear();
			PlayerPrefs.Forget();
			Time.Reset();
		}

		private static bool Live(MonoBehaviour _script)
		{
			return !_script.destroyed && _script.isActiveAndEnabled;
		}

		private static List<MonoBehaviour> ActiveScripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in gameObjects)
			{
				if (go.activeInHierarchy)
				{
					foreach (Component component in go.components)
					{
						if (component is MonoBehaviour script)
						{
							scripts.Add(script);
						}
					}
				}
			}
			return scripts;
		}

		private static void Send(List<MonoBehaviour> _scripts, Func<MessageSet, System.Reflection.MethodInfo> _message)
		{
			foreach (MonoBehaviour script in _scripts)
			{
				if (script.started && Live(script))
				{
					Messages.Call(script, _message(Messages.For(script.GetType())));
				}
			}
		}

		internal static void Register(GameObject _go)
		{
			gameObjects.Add(_go);
		}

		// Awake the first time the component's GameObject is active, then OnEnable if it is enabled.
		internal static void Activate(Component _component)
		{
			if (!(_component is MonoBehaviour script))
			{
				return;
			}
			MessageSet set = Messages.For(script.GetType());
			if (!script.awoken)
			{
				script.awoken = true;
				Messages.Call(script, set.Awake);
			}
			if (script.enabledValue && !script.destroyed && script.go.activeInHierarchy)
			{
				Messages.Call(script, set.OnEnable);
			}
		}

		private static void Deactivate(Component _component)
		{
			if (_component is MonoBehaviour script && script.awoken)
			{
				if (script.enabledValue)
				{
					Messages.Call(script, Messages.For(script.GetType()).OnDisable);
				}
				StopCoroutines(script, null, null);
			}
		}

		internal static void EnabledChanged(Behaviour _behaviour)
		{
			if (_behaviour is MonoBehaviour script && script.awoken && !script.destroyed && script.go.activeInHierarchy)
			{
				MessageSet set = Messages.For(script.GetType());
				Messages.Call(script, script.enabledValue ? set.OnEnable : set.OnDisable);
			}
		}

		// Sends Awake/OnEnable or OnDisable through the subtree whose activeInHierarchy changed.
		internal static void ActiveChanged(GameObject _go, bool _wasActive)
		{
			bool active = _go.activeInHierarchy;
			if (active != _wasActive)
			{
				WalkActive(_go, active, true);
			}
		}

		private static void WalkActive(GameObject _go, bool _active, bool _root)
		{
			if (!_root && !_go.activeSelf)
			{
				return;
			}
			foreach (Component component in _go.components.ToArray())
			{
				if (_active)
				{
					Activate(component);
				}
				else
				{
					Deactivate(component);
				}
			}
			foreach (Transform child in _go.transform.children.ToArray())
			{
				WalkActive(child.gameObject, _active, false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			Coroutine coroutine = new Coroutine(_owner, _routine);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		// Stops the owner's coroutines: the one given, those running the enumerator given, or all.
		internal static void StopCoroutines(MonoBehaviour _owner, IEnumerator _routine, Coroutine _coroutine)
		{
			foreach (Coroutine coroutine in coroutines)
			{
				if (ReferenceEquals(coroutine.owner, _owner) && ((_routine == null && (object)_coroutine == null) || ReferenceEquals(coroutine.routine, _routine) || ReferenceEquals(coroutine, _coroutine)))
				{
					coroutine.done = true;
				}
			}
		}

		private static void StepCoroutines(bool _endOfFrame)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.done)
				{
					continue;
				}
				if (coroutine.owner == null || !coroutine.owner.go.activeInHierarchy)
				{
					coroutine.done = true;
				}
				else if (_endOfFrame ? coroutine.WaitsForEndOfFrame : coroutine.Ready())
				{
					coroutine.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void ScheduleDestroy(Object _obj, float _time)
		{
			destroys.Add(new KeyValuePair<Object, float>(_obj, _time));
		}

		private static void RunDestroys()
		{
			List<Object> due = new List<Object>();
			destroys.RemoveAll(d =>
			{
				if (d.Value > Time.time)
				{
					return false;
				}
				due.Add(d.Key);
				return true;
			});
			foreach (Object obj in due)
			{
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object _obj)
		{
			if (_obj == null)
			{
				return;
			}
			if (_obj is GameObject go)
			{
				DestroyTree(go);
				gameObjects.RemoveAll(g => g.destroyed);
			}
			else if (_obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + _obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (_obj is Component component)
			{
				DestroyComponent(component);
			}
			else
			{
				_obj.destroyed = true;
			}
		}

		private static void DestroyTree(GameObject _go)
		{
			foreach (Component component in _go.components.ToArray())
			{
				if (!(component is Transform))
				{
					DestroyComponent(component);
				}
			}
			foreach (Transform child in _go.transform.children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			_go.transform.Unlink();
			_go.transform.destroyed = true;
			_go.destroyed = true;
		}

		private static void DestroyComponent(Component _component)
		{
			if (_component is MonoBehaviour script)
			{
				if (script.awoken)
				{
					MessageSet set = Messages.For(script.GetType());
					if (script.enabledValue && script.go.activeInHierarchy)
					{
						Messages.Call(script, set.OnDisable);
					}
					Messages.Call(script, set.OnDestroy);
				}
				StopCoroutines(script, null, null);
			}
			_component.go.components.Remove(_component);
			_component.destroyed = true;
		}

		private static void DestroyAll()
		{
			pendingTeardown = false;
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.destroyed && (object)go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
		}

		internal static Object[] FindObjects(Type _type, bool _firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in gameObjects)
			{
				if (_firstOnly && found.Count > 0)
				{
					break;
				}
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (_type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component component in go.components)
				{
					if (_type.IsInstanceOfType(component))
					{
						found.Add(component);
					}
				}
			}
			Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(_type) ? _type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}

		// An active GameObject by name, or by a path of names ('/' first: from a root object).
		internal static GameObject FindGameObject(string _name)
		{
			if (_name.IndexOf('/') < 0)
			{
				foreach (GameObject go in gameObjects)
				{
					if (go.name == _name && go.activeInHierarchy)
					{
						return go;
					}
				}
				return null;
			}
			string[] parts = _name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				return null;
			}
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject go in gameObjects)
			{
				if (go.name != parts[0] || (_name[0] == '/' && (object)go.transform.parent != null))
				{
					continue;
				}
				Transform found = go.transform.Find(rest);
				if ((object)found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		// Inside a frame the level loads when the frame ends, as the engine does; outside one, at once.
		internal static void LoadLevel(string _name)
		{
			if (inFrame)
			{
				pendingLevel = _name;
				return;
			}
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.destroyed && (object)go.transform.parent == null && !go.dontDestroyOnLoad)
				{
					DestroyNow(go);
				}
			}
			Application.loadedLevelName = _name;
			Time.LevelLoaded();
			// With no handler set, the old level is still destroyed and loadedLevelName still
			// changes, but nothing is built; the engine instead refuses a level that is not in the
			// build and keeps the current one.
			LoadLevelHandler?.Invoke(_name);
		}

		// OnApplicationQuit to every live script, prefs saved; the objects are torn down when the frame ends.
		internal static void Quit()
		{
			if (QuitRequested)
			{
				return;
			}
			foreach (GameObject go in gameObjects.ToArray())
			{
				foreach (Component component in go.components.ToArray())
				{
					if (component is MonoBehaviour script && !script.destroyed)
					{
						Messages.Call(script, Messages.For(script.GetType()).OnApplicationQuit);
					}
				}
			}
			PlayerPrefs.Save();
			// Unlike the engine, Quit does not end the process: the host loop has to stop once
			// QuitRequested is set, and later calls return at once until Reset clears the flag.
			QuitRequested = true;
			if (inFrame)
			{
				pendingTeardown = true;
			}
			else
			{
				DestroyAll();
			}
		}
	}
}
