// Stands in for the engine (UnityEngine): Instantiate's copy of a hierarchy, its components and their saved fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Clone(Object _original, bool _placed, Vector3 _position, Quaternion _rotation)
		{
			if (_original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = _original as GameObject;
			if ((object)source == null && _original is Component component)
			{
				source = component.gameObject;
			}
			if ((object)source == null)
			{
				return _original.CloneAsset();
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = _placed ? _position : source.transform.position;
			copy.transform.rotation = _placed ? _rotation : source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map, 0);
				}
			}
			if (copy.activeInHierarchy)
			{
				EngineLoop.ActiveChanged(copy, false);
			}
			return map[_original];
		}

		// New objects and components for the tree, not yet awake.
		private static GameObject CopyTree(GameObject _source, Dictionary<Object, Object> _map)
		{
			GameObject copy = new GameObject(_source.name);
			_map[_source] = copy;
			_map[_source.transform] = copy.transform;
			copy.tag = _source.tag;
			copy.layer = _source.layer;
			if (!_source.activeSelf)
			{
				copy.SetActive(false);
			}
			copy.transform.localPosition = _source.transform.localPosition;
			copy.transform.localRotation = _source.transform.localRotation;
			copy.transform.localScale = _source.transform.localScale;
			foreach (Component component in _source.components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component made = (Component)Activator.CreateInstance(component.GetType(), true);
				if (component is Behaviour behaviour)
				{
					((Behaviour)made).enabledValue = behaviour.enabledValue;
				}
				copy.Attach(made);
				_map[component] = made;
			}
			foreach (Transform child in _source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, _map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		// Copies the fields the engine would save: public or [SerializeField] ones, and every field of a stand-in.
		private static void CopyFields(object _source, object _target, Dictionary<Object, Object> _map, int _depth)
		{
			for (Type t = _source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool standIn = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in t.GetFields(Flags))
				{
					if (field.IsInitOnly || field.IsNotSerialized || (!standIn && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false)))
					{
						continue;
					}
					if (CopyValue(field.GetValue(_source), _map, _depth, standIn, out object value))
					{
						field.SetValue(_target, value);
					}
				}
			}
		}

		// A saved value: engine objects point into the copy where they can, lists and serializable classes are copied.
		private static bool CopyValue(object _value, Dictionary<Object, Object> _map, int _depth, bool _standIn, out object _copy)
		{
			_copy = _value;
			if (_value == null || _value is string || _value.GetType().IsValueType)
			{
				return true;
			}
			if (_value is Object obj)
			{
				if (_map.TryGetValue(obj, out Object mapped))
				{
					_copy = mapped;
				}
				return true;
			}
			Type type = _value.GetType();
			if (_value is Array array && array.Rank == 1)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					CopyValue(array.GetValue(i), _map, _depth, _standIn, out object element);
					copy.SetValue(element, i);
				}
				_copy = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)_value)
				{
					CopyValue(item, _map, _depth, _standIn, out object element);
					copy.Add(element);
				}
				_copy = copy;
				return true;
			}
			// The copy follows each value's runtime type. A [Serializable] object is copied whole
			// with its own type even when the field is declared as an interface, as object or as a
			// base class, and lists of lists and arrays of arrays are copied too. The engine's
			// serializer goes by the declared field type: it skips interface and object fields and
			// nested lists or arrays, and stores a derived object as its base class.
			if (type.IsSerializable && !(_value is Delegate) && !(type.Namespace ?? string.Empty).StartsWith("System") && _depth < 7)
			{
				object copy = type.GetConstructor(Flags & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(_value, copy, _map, _depth + 1);
				_copy = copy;
				return true;
			}
			return _standIn;
		}
	}
}
