/////////////////////////////////////////////////////////////////////////////////
//
//	vp_Message_generic_1.cs
//
//	description:	this is a subclass of vp_Message that has 1 argument, no return value.
//					
/////////////////////////////////////////////////////////////////////////////////

using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// A message carrying one argument of type V. It declares its own Send field of type
/// Sender&lt;V&gt;, which hides the parameterless Send of the base class. The base constructor
/// calls the InitFields override below, so this setup is done before the empty constructor body
/// runs.
/// </summary>
public class vp_Message<V> : vp_Message
{

	// <Prefixes> contains all the different name prefixes associated with this class
	// <Prefixes> each prefix will invoke a different method
	// <Prefixes> add new prefixes as required in subclass InitFields()

	public delegate void Sender<T>(T value);
	public Sender<V> Send;


	/// <summary>
	/// constructor for Messages
	/// </summary>
	public vp_Message(string name)
		: base(name)
	{
	}


	/// <summary>
	/// shared empty method for the delegate fields
	/// </summary>
	/// <param name="value">Value.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	protected static void Empty<T>(T value)
	{
	}



	/// <summary>
	/// sets up the reflection data and the default delegate
	/// of the 'Send' field
	/// </summary>
	protected override void InitFields()
	{
		m_Fields = new FieldInfo[] { GetType().GetField("Send") };
		StoreInvokerFieldNames();
		// The default is looked up as a static generic Empty that takes m_ArgumentType and returns
		// void, so its signature fits Sender<V>.
		m_DefaultMethods = new MethodInfo[] { GetStaticGenericMethod(GetType(), "Empty", m_ArgumentType, typeof(void)) };
		// The open generic Sender<> is stored here. MakeGenericType closes it whenever a concrete
		// delegate type is needed.
		m_DelegateTypes = new Type[] { typeof(Sender<>) };
		Prefixes = new Dictionary<string, int>() { { "On_", 0 } };
		// Assigning Empty directly makes Send a working no-op even if the reflective lookup above
		// returns null.
		Send = Empty;
		// The field is only set through reflection when a matching Empty was found.
		if (m_DefaultMethods[0] != null)
			SetFieldToLocalMethod(m_Fields[0], m_DefaultMethods[0], MakeGenericType(m_DelegateTypes[0]));
	}


	public override void Register(object _target, string _method, int _variant)
	{
		// A null method name is ignored silently, so it never reaches the reflection helpers.
		if (_method == null) return;

		// _variant indexes both m_Fields and m_DelegateTypes, which hold one entry each, so 0 is the only
		// valid value.
		AddExternalMethodToField(_target, m_Fields[_variant], _method, MakeGenericType(m_DelegateTypes[_variant]));	// add new external method
		Refresh();

	}


	public override void Unregister(object _target)
	{
		RemoveExternalMethodFromField(_target, m_Fields[0]);
		Refresh();

	}



}
