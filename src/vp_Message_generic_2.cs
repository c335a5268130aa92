/////////////////////////////////////////////////////////////////////////////////
//
//	vp_Message_generic_2.cs
//
//	description:	this is a subclass of vp_Message that has 1 argument and a return value.
//					
/////////////////////////////////////////////////////////////////////////////////

using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// A message with one argument of type V that returns a VResult. Its Send field hides the base
/// parameterless Send. Calling it with nothing registered runs the generic Empty default, which
/// yields default(VResult).
/// </summary>
public class vp_Message<V, VResult> : vp_Message
{

	// <Prefixes> contains all the different name prefixes associated with this class
	// <Prefixes> each prefix will invoke a different method
	// <Prefixes> add new prefixes as required in subclass InitFields()

	public delegate TResult Sender<T, TResult>(T value);
	public Sender<V, VResult> Send;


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
	/// <typeparam name="TResult">The 2nd type parameter.</typeparam>
	protected static TResult Empty<T, TResult>(T value)
	{ 
		// Returns 0 for numeric results, false for bool and null for reference types. This is what
		// an unanswered message produces.
		return default(TResult);
	}


	protected override void InitFields()
	{
		m_Fields = new FieldInfo[] { GetType().GetField("Send") };
		StoreInvokerFieldNames();
		// The default is looked up by both the argument type and the return type, so it matches
		// Sender<V, VResult>.
		m_DefaultMethods = new MethodInfo[] { GetStaticGenericMethod(GetType(), "Empty", m_ArgumentType, m_ReturnType) };
		// The open generic Sender<,> is closed by MakeGenericType whenever a concrete delegate
		// type is needed.
		m_DelegateTypes = new Type[] { typeof(Sender<,>) };
		Prefixes = new Dictionary<string, int>() { { "On_", 0 } };
		// Unlike the one-argument version, Send gets no direct assignment. It receives the default
		// only when the lookup above succeeds.
		if (m_DefaultMethods[0] != null)
			SetFieldToLocalMethod(m_Fields[0], m_DefaultMethods[0], MakeGenericType(m_DelegateTypes[0]));
	}


	public override void Register(object _target, string _method, int _variant)
	{
		// A null method name is ignored silently.
		if (_method == null) return;
	
		// Field and delegate-type slot 0 are used whatever _variant is passed, so the index argument has
		// no effect here.
		AddExternalMethodToField(_target, m_Fields[0], _method, MakeGenericType(m_DelegateTypes[0]));	// add new external method
		Refresh();

	}


	public override void Unregister(object _target)
	{
		RemoveExternalMethodFromField(_target, m_Fields[0]);
		Refresh();

	}

 
}
