// Stands in for UFPS's vp_Event: the base of vp_Message*, binding delegate fields to methods found by name on other objects.
using System;
using System.Collections.Generic;
using System.Reflection;

public abstract class vp_Event
{
	protected string m_Name;
	protected Type m_ArgumentType = typeof(void);
	protected Type m_ReturnType = typeof(void);
	protected FieldInfo[] m_Fields;
	protected Type[] m_DelegateTypes;
	protected MethodInfo[] m_DefaultMethods;
	public string[] InvokerFieldNames;
	public Dictionary<string, int> Prefixes;

	/// <summary>
	/// Takes the argument and return types from the generic arguments of the event class
	/// (vp_Message&lt;V&gt; or vp_Message&lt;V, VResult&gt;); subclasses call InitFields after this.
	/// </summary>
	public vp_Event(string _name)
	{
		m_Name = _name;
		for (Type t = GetType(); t != null; t = t.BaseType)
		{
			if (t.IsGenericType)
			{
				Type[] args = t.GetGenericArguments();
				m_ArgumentType = args[0];
				if (args.Length > 1)
				{
					m_ReturnType = args[1];
				}
				break;
			}
		}
	}

	protected abstract void InitFields();

	public abstract void Register(object _target, string _method, int _variant);

	public abstract void Unregister(object _target);

	protected void StoreInvokerFieldNames()
	{
		InvokerFieldNames = new string[m_Fields.Length];
		for (int i = 0; i < m_Fields.Length; i++)
		{
			InvokerFieldNames[i] = m_Fields[i].Name;
		}
	}

	/// <summary>
	/// Closes a delegate type declared inside the generic event class: the outer class's type
	/// arguments come first, then the delegate's own, which are the same.
	/// </summary>
	protected Type MakeGenericType(Type _type)
	{
		if (m_ReturnType == typeof(void))
		{
			return _type.MakeGenericType(m_ArgumentType, m_ArgumentType);
		}
		return _type.MakeGenericType(m_ArgumentType, m_ReturnType, m_ArgumentType, m_ReturnType);
	}

	/// <summary>
	/// Finds the static generic method _name on _type (or a base) and closes it over the parameter
	/// type (and the return type when it takes two type arguments); null if none returns _returnType.
	/// </summary>
	protected static MethodInfo GetStaticGenericMethod(Type _type, string _name, Type _parameterType, Type _returnType)
	{
		for (Type t = _type; t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != _name || !m.IsGenericMethodDefinition)
				{
					continue;
				}
				int count = m.GetGenericArguments().Length;
				MethodInfo closed = count == 1 ? m.MakeGenericMethod(_parameterType) : m.MakeGenericMethod(_parameterType, _returnType);
				if (closed.ReturnType == _returnType)
				{
					return closed;
				}
			}
		}
		return null;
	}

	protected void SetFieldToLocalMethod(FieldInfo _field, MethodInfo _method, Type _type)
	{
		if (_method == null)
		{
			return;
		}
		_field.SetValue(this, Delegate.CreateDelegate(_type, _method));
	}

	/// <summary>
	/// Adds the method named _method on _target to the delegate in _field, after those already there.
	/// </summary>
	protected void AddExternalMethodToField(object _target, FieldInfo _field, string _method, Type _type)
	{
		Delegate added = Delegate.CreateDelegate(_type, _target, _method, false, false);
		if (added == null)
		{
			UnityEngine.Debug.LogError("Error (" + this + ") Failed to register method '" + _method + "' on " + _target + ": no method with the event's signature.");
			return;
		}
		_field.SetValue(this, Delegate.Combine((Delegate)_field.GetValue(this), added));
	}

	/// <summary>
	/// Removes every method of _target from the delegate in _field.
	/// </summary>
	protected void RemoveExternalMethodFromField(object _target, FieldInfo _field)
	{
		Delegate current = (Delegate)_field.GetValue(this);
		if (current == null)
		{
			return;
		}
		foreach (Delegate d in current.GetInvocationList())
		{
			if (d.Target == _target)
			{
				current = Delegate.Remove(current, d);
			}
		}
		_field.SetValue(this, current);
	}

	/// <summary>
	/// Gives every field left empty its default method again, so invoking it stays safe.
	/// </summary>
	protected void Refresh()
	{
		for (int i = 0; i < m_Fields.Length; i++)
		{
			if (m_Fields[i].GetValue(this) == null && m_DefaultMethods != null && i < m_DefaultMethods.Length && m_DefaultMethods[i] != null)
			{
				SetFieldToLocalMethod(m_Fields[i], m_DefaultMethods[i], m_DefaultMethods[i].IsGenericMethod ? MakeGenericType(m_DelegateTypes[i]) : m_DelegateTypes[i]);
			}
		}
	}
}
