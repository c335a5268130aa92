/////////////////////////////////////////////////////////////////////////////////
//
//	vp_Message.cs
//
//	description:	this class is the base of the vp_Message<...> classes. it holds
//					the 'Send' delegate field for messages that accept no
//					arguments and return no value.
//
/////////////////////////////////////////////////////////////////////////////////

using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// A message with no arguments whose public Send delegate is built from methods named on other
/// objects. The arrays filled in InitFields line up by index: slot 0 pairs the Send field, the
/// default Empty method, the Sender delegate type and the "On_" prefix. Register and Unregister
/// then change Send and call Refresh.
/// </summary>
public class vp_Message : vp_Event
{

	// <Prefixes> contains all the different name prefixes associated with this class
	// <Prefixes> each prefix will invoke a different method
	// <Prefixes> add new prefixes as required in subclass InitFields()

	public delegate void Sender();
	public Sender Send;

	/// <summary>
	/// constructor for Messages
	/// </summary>
	public vp_Message(string name)
		: base(name)
	{
		// InitFields is virtual, so a subclass override runs here, before the subclass's own
		// constructor body.
		InitFields();
	}


	/// <summary>
	/// shared empty method for the delegate fields
	/// </summary>
	protected static void Empty()
	{
	}


	protected override void InitFields()
	{
		m_Fields = new FieldInfo[] { GetType().GetField("Send") };
		StoreInvokerFieldNames();
		// The default method is looked up by the name "Empty" on the runtime type.
		m_DefaultMethods = new MethodInfo[] { GetType().GetMethod("Empty") };
		m_DelegateTypes = new Type[] { typeof(Sender) };
		Prefixes = new Dictionary<string, int>() { { "On_", 0 } };
		// Send starts as the no-op Empty, so calling it before anything is registered does
		// nothing.
		Send = Empty;
	}


	public override void Register(object _target, string _method, int _variant)
	{
		// CreateDelegate binds the method named _method on instance _target to delegate type slot _variant, and only
		// slot 0 exists. If _target has no parameterless void method of that name, CreateDelegate
		// throws. The += keeps earlier methods, so every registered method runs in registration
		// order.
		Send += (Sender)Delegate.CreateDelegate(m_DelegateTypes[_variant], _target, _method);
		Refresh();

	}


	public override void Unregister(object _target)
	{
		// Always works on m_Fields[0], the Send field, because this message has only one delegate
		// field.
		RemoveExternalMethodFromField(_target, m_Fields[0]);
		Refresh();

	}

}
