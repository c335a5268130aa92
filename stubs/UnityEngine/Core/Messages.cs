// Stands in for the engine (UnityEngine): finds script messages by name through reflection, once per type, and calls them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class MessageSet
	{
		public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit;
	}

	internal static class Messages
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<Type, MessageSet> sets = new Dictionary<Type, MessageSet>();

		private static readonly Dictionary<(Type, string), MethodInfo[]> named = new Dictionary<(Type, string), MethodInfo[]>();

		public static MessageSet For(Type _type)
		{
			if (!sets.TryGetValue(_type, out MessageSet set))
			{
				set = new MessageSet
				{
					Awake = Find(_type, "Awake"),
					OnEnable = Find(_type, "OnEnable"),
					Start = Find(_type, "Start"),
					FixedUpdate = Find(_type, "FixedUpdate"),
					Update = Find(_type, "Update"),
					LateUpdate = Find(_type, "LateUpdate"),
					OnGUI = Find(_type, "OnGUI"),
					OnDisable = Find(_type, "OnDisable"),
					OnDestroy = Find(_type, "OnDestroy"),
					OnApplicationQuit = Find(_type, "OnApplicationQuit")
				};
				sets[_type] = set;
			}
			return set;
		}

		// The most derived method of that name without parameters, of any visibility.
		private static MethodInfo Find(Type _type, string _name)
		{
			for (Type t = _type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(_name, Flags, null, Type.EmptyTypes, null);
				if (method != null)
				{
					return method;
				}
			}
			return null;
		}

		// Calls a message; an exception is logged and the caller goes on. Returns what the method returned.
		public static object Call(MonoBehaviour _target, MethodInfo _method, object[] _args = null)
		{
			if (_method == null)
			{
				return null;
			}
			try
			{
				return _method.Invoke(_target, _args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return null;
		}

		// Sends a message to every script on an active GameObject; true if any script has the method.
		public static bool Send(GameObject _go, string _name, object _value)
		{
			if (!_go.activeInHierarchy)
			{
				return false;
			}
			bool received = false;
			foreach (Component component in _go.components.ToArray())
			{
				if (!(component is MonoBehaviour script) || script.destroyed)
				{
					continue;
				}
				foreach (MethodInfo method in Named(script.GetType(), _name))
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 0)
					{
						Call(script, method);
					}
					else if (_value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(_value))
					{
						Call(script, method, new object[] { _value });
					}
					else
					{
						continue;
					}
					received = true;
					break;
				}
			}
			return received;
		}

		// Methods named _name taking no parameter or one, most derived first.
		private static MethodInfo[] Named(Type _type, string _name)
		{
			if (!named.TryGetValue((_type, _name), out MethodInfo[] methods))
			{
				List<MethodInfo> found = new List<MethodInfo>();
				for (Type t = _type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo method in t.GetMethods(Flags))
					{
						if (method.Name == _name && method.GetParameters().Length <= 1)
						{
							found.Add(method);
						}
					}
				}
				methods = found.ToArray();
				named[(_type, _name)] = methods;
			}
			return methods;
		}

		public static void CheckReceived(bool _received, string _name, SendMessageOptions _options)
		{
			if (!_received && _options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + _name + " has no receiver!");
			}
		}
	}
}
