// Stands in for the engine (UnityEngine): a scene object holding a Transform and its components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		private Transform transformRef;

		private bool activeSelfValue = true;

		internal bool dontDestroyOnLoad;

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		/// <summary>
		/// Any number is stored as the layer here, unlike Unity, which logs an error and refuses a
		/// layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string _name)
		{
			name = _name;
			transformRef = new Transform();
			Attach(transformRef);
			EngineLoop.Register(this);
		}

		public GameObject(string _name, params Type[] _components) : this(_name)
		{
			foreach (Type type in _components)
			{
				AddComponent(type);
			}
		}

		public Transform transform => transformRef;

		public GameObject gameObject => this;

		public bool activeSelf => activeSelfValue;

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transformRef.parent;
				return activeSelfValue && !destroyed && ((object)parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
			{
				return;
			}
			bool was = activeInHierarchy;
			activeSelfValue = value;
			EngineLoop.ActiveChanged(this, was);
		}

		internal void Attach(Component _component)
		{
			_component.go = this;
			components.Add(_component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type _type)
		{
			// Only null, abstract and non-component types are refused here; unlike Unity, a type
			// marked DisallowMultipleComponent is added again even when the object already has
			// one.
			if (_type == null || _type.IsAbstract || !typeof(Component).IsAssignableFrom(_type))
			{
				Debug.LogError("AddComponent: '" + _type + "' is not a component that can be added");
				return null;
			}
			foreach (RequireComponent require in _type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type needed = require.m_Type0;
				if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
				{
					AddComponent(needed);
				}
			}
			Component component = (Component)Activator.CreateInstance(_type, true);
			Attach(component);
			if (activeInHierarchy)
			{
				EngineLoop.Activate(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type _type)
		{
			foreach (Component component in components)
			{
				if (_type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public Component GetComponent(string _type)
		{
			foreach (Component component in components)
			{
				if (component.GetType().Name == _type || component.GetType().FullName == _type)
				{
					return component;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool _includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, found, _includeInactive);
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformRef; (object)t != null; t = t.parent)
			{
				if (t.gameObject.activeInHierarchy)
				{
					T found = t.gameObject.GetComponent<T>();
					if (found != null)
					{
						return found;
					}
				}
			}
			return default(T);
		}

		// Components of _go, then of its children depth first; inactive objects only when asked.
		private static void Collect<T>(GameObject _go, List<T> _found, bool _includeInactive)
		{
			if (!_includeInactive && !_go.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in _go.components)
			{
				if (component is T found)
				{
					_found.Add(found);
				}
			}
			foreach (Transform child in _go.transformRef.children)
			{
				Collect(child.gameObject, _found, _includeInactive);
			}
		}

		public static GameObject Find(string _name)
		{
			return EngineLoop.FindGameObject(_name);
		}

		public void SendMessage(string _methodName)
		{
			SendMessage(_methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string _methodName, object _value)
		{
			SendMessage(_methodName, _value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string _methodName, SendMessageOptions _options)
		{
			SendMessage(_methodName, null, _options);
		}

		public void SendMessage(string _methodName, object _value, SendMessageOptions _options)
		{
			bool received = Messages.Send(this, _methodName, _value);
			Messages.CheckReceived(received, _methodName, _options);
		}

		public void SendMessageUpwards(string _methodName)
		{
			SendMessageUpwards(_methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string _methodName, object _value)
		{
			SendMessageUpwards(_methodName, _value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string _methodName, SendMessageOptions _options)
		{
			SendMessageUpwards(_methodName, null, _options);
		}

		public void SendMessageUpwards(string _methodName, object _value, SendMessageOptions _options)
		{
			bool received = false;
			for (Transform t = transformRef; (object)t != null; t = t.parent)
			{
				received |= Messages.Send(t.gameObject, _methodName, _value);
			}
			Messages.CheckReceived(received, _methodName, _options);
		}

		public void BroadcastMessage(string _methodName)
		{
			BroadcastMessage(_methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string _methodName, object _value)
		{
			BroadcastMessage(_methodName, _value, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string _methodName, SendMessageOptions _options)
		{
			BroadcastMessage(_methodName, null, _options);
		}

		public void BroadcastMessage(string _methodName, object _value, SendMessageOptions _options)
		{
			Messages.CheckReceived(Broadcast(this, _methodName, _value), _methodName, _options);
		}

		private static bool Broadcast(GameObject _go, string _methodName, object _value)
		{
			bool received = Messages.Send(_go, _methodName, _value);
			foreach (Transform child in _go.transformRef.children.ToArray())
			{
				received |= Broadcast(child.gameObject, _methodName, _value);
			}
			return received;
		}
	}
}
