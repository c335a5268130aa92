// Stands in for the engine (UnityEngine): a part attached to a GameObject; lookups and messages go through its GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		/// <summary>
		/// The engine throws MissingReferenceException when gameObject is read on a destroyed
		/// component; this returns the stored GameObject with no such check.
		/// </summary>
		public GameObject gameObject => go;

		public Transform transform => (object)go == null ? null : go.transform;

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		internal override string GetName()
		{
			return (object)go == null ? base.GetName() : go.name;
		}

		internal override void SetName(string _value)
		{
			if ((object)go == null)
			{
				base.SetName(_value);
			}
			else
			{
				go.name = _value;
			}
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type _type)
		{
			return go.GetComponent(_type);
		}

		public Component GetComponent(string _type)
		{
			return go.GetComponent(_type);
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return go.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool _includeInactive)
		{
			return go.GetComponentsInChildren<T>(_includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return go.GetComponentInParent<T>();
		}

		public void SendMessage(string _methodName)
		{
			go.SendMessage(_methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string _methodName, object _value)
		{
			go.SendMessage(_methodName, _value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string _methodName, SendMessageOptions _options)
		{
			go.SendMessage(_methodName, null, _options);
		}

		public void SendMessage(string _methodName, object _value, SendMessageOptions _options)
		{
			go.SendMessage(_methodName, _value, _options);
		}

		public void SendMessageUpwards(string _methodName)
		{
			go.SendMessageUpwards(_methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string _methodName, object _value)
		{
			go.SendMessageUpwards(_methodName, _value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string _methodName, SendMessageOptions _options)
		{
			go.SendMessageUpwards(_methodName, null, _options);
		}

		public void SendMessageUpwards(string _methodName, object _value, SendMessageOptions _options)
		{
			go.SendMessageUpwards(_methodName, _value, _options);
		}

		public void BroadcastMessage(string _methodName)
		{
			go.BroadcastMessage(_methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string _methodName, object _value)
		{
			go.BroadcastMessage(_methodName, _value, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string _methodName, SendMessageOptions _options)
		{
			go.BroadcastMessage(_methodName, null, _options);
		}

		public void BroadcastMessage(string _methodName, object _value, SendMessageOptions _options)
		{
			go.BroadcastMessage(_methodName, _value, _options);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue)
				{
					return;
				}
				enabledValue = value;
				EngineLoop.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled => enabledValue && (object)go != null && go.activeInHierarchy;
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
