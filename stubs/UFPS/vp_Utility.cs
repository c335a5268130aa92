// Stands in for UFPS's vp_Utility: the helpers the event system calls (caller location, type aliases, activity, parent lookup).
using System;
using System.Diagnostics;
using UnityEngine;

public static class vp_Utility
{
	/// <summary>
	/// Names the method _level frames up the call stack ("Type.Method"); unless _showOnlyLast, the
	/// callers above it follow, joined by " <- ".
	/// </summary>
	public static string GetErrorLocation(int _level, bool _showOnlyLast)
	{
		StackFrame[] frames = new StackTrace().GetFrames();
		string result = string.Empty;
		for (int i = _level; i < frames.Length; i++)
		{
			var method = frames[i].GetMethod();
			if (method == null)
			{
				continue;
			}
			string name = (method.DeclaringType != null ? method.DeclaringType.Name + "." : string.Empty) + method.Name;
			result = result.Length == 0 ? name : result + " <- " + name;
			if (_showOnlyLast)
			{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// The C# keyword for a built-in type (int, float, void...), otherwise the type's name.
	/// </summary>
	public static string GetTypeAlias(Type _type)
	{
		if (_type == typeof(void)) return "void";
		if (_type == typeof(int)) return "int";
		if (_type == typeof(float)) return "float";
		if (_type == typeof(double)) return "double";
		if (_type == typeof(bool)) return "bool";
		if (_type == typeof(string)) return "string";
		if (_type == typeof(object)) return "object";
		if (_type == typeof(long)) return "long";
		if (_type == typeof(short)) return "short";
		if (_type == typeof(byte)) return "byte";
		if (_type == typeof(char)) return "char";
		if (_type == typeof(uint)) return "uint";
		if (_type == typeof(ulong)) return "ulong";
		if (_type == typeof(ushort)) return "ushort";
		if (_type == typeof(sbyte)) return "sbyte";
		if (_type == typeof(decimal)) return "decimal";
		return _type.Name;
	}

	public static bool IsActive(GameObject _obj)
	{
		return _obj.activeInHierarchy;
	}

	/// <summary>
	/// The next object up: a component's own transform, and for a transform its parent (null at
	/// the root).
	/// </summary>
	public static Component GetParent(Component _target)
	{
		if (_target == null)
		{
			return null;
		}
		if (_target != _target.transform)
		{
			return _target.transform;
		}
		return _target.transform.parent;
	}
}
