/////////////////////////////////////////////////////////////////////////////////
//
//	vp_TargetEvent.cs
//
//	description:	These classes implement target events: callbacks registered
//					with a target object under an event name, which can be sent
//					to that target or up through its parent chain.
//					
/////////////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;


/// <summary>
/// Parameterless front end to vp_TargetEventHandler, using event data slot 0. Register stores an
/// Action under a target and a name. Send looks only at that target, while SendUpwards also climbs
/// the target's parents. Both retry with '_'-suffixed names when the delegate found cannot be cast
/// to this signature.
/// </summary>
public static class vp_TargetEvent
{

	/// <summary>
	/// registers a callback for a named event. the target object can *send* any
	/// events but can only *receive* his (or any of his children's) named events
	/// </summary>
	/// <param name="target">the target object that owns the callback, can be any
	/// object</param>
	/// <param name="eventName">name of the event when, for instance, a target
	/// sends it</param>
	/// <param name="callback">the callback is the method to call as a response
	/// to a target sending the named event</param>
	public static void Register(object target, string eventName, Action callback)
	{
		// Every delegate in slot 0 is an Action, so a second Action under the same name on the
		// same target is combined into the first rather than renamed.
		vp_TargetEventHandler.Register(target, eventName, callback, 0);
	}


	/// <summary>
	/// unregisters a callback from a certain target and event name
	/// </summary>
	/// <param name="target">the target to look up in the callback list</param>
	/// <param name="eventName">the event name to look up in the callback list</param>
	/// <param name="callback">the callback to unregister</param>
	public static void Unregister(object target, string eventName, Action callback)
	{
		// Both name and callback are given, so only this callback is removed from exactly this
		// name, with the search running over all eight slots.
		vp_TargetEventHandler.Unregister(target, eventName, callback);
	}


	/// <summary>
	/// unregisters all callbacks with the designated target
	/// </summary>
	public static void Unregister(object target)
	{
		// The argument is typed as object, so the handler's object overload runs. It drops every
		// entry keyed by target in all slots, but leaves callbacks filed under a component's
		// transform in place.
		vp_TargetEventHandler.Unregister(target);
	}


	/// <summary>
	/// unregisters all callbacks with the designated target. the advantage with this
	/// method is we don't have to pass any nulls, avoiding awkward interfaces
	/// </summary>
	public static void Unregister(UnityEngine.Component component)
	{
		// The Component overload also strips this component's methods from entries keyed by its
		// transform, which the object overload above does not do.
		vp_TargetEventHandler.Unregister(component);
	}


	/// <summary>
	/// executes the callback(s) found in a target for a named event. 
	/// NOTE: while the callbacks can be static, the target must be a
	/// concrete object.
	/// </summary>
	/// <param name="target">the target component that owns the callback(s)</param>
	/// <param name="eventName">the event name to look up in the component's
	/// callback list</param>
	/// <param name="options">tells the send how to behave (see vp_TargetEventOptions)</param>
	public static void Send(object target, string eventName, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		// With upwards false, GetCallback returns null for an inactive or disabled target (unless
		// IncludeInactive is set) and never looks at parents.
		bool upwards = false;
		while (true)
		{
			// target is not changed by the loop, so every retry with a suffixed name starts again
			// at the original target.
			Delegate callback = vp_TargetEventHandler.GetCallback(target, eventName, upwards, 0, options);
			// abort if no callback is registered for this event name
			if (callback == null)
			{
				// Reached when the name was never found, or when the suffixed retries run out. The
				// reported name may already carry suffixes, such as "Hit__".
				vp_TargetEventHandler.ReportMissingReceiver(eventName, options);
				return;
			}

			// In slot 0 the cast to Action always succeeds. A combined delegate runs all of its
			// methods in registration order.
			Action action;
			try
			{
				action = (Action)callback;
			}
			catch
			{
				// the callback does not have this signature; try the next one
				eventName += "_";
				continue;
			}
			action();
			// Only the first delegate found is run, and the method returns after it.
			return;
		}
	}


	/// <summary>
	/// executes the callback(s) found in any object for a named event, and will
	/// loop up through all the callback listeners in the chain until one is found.
	/// if trying to send an event to a component, this method will first try that
	/// object, followed by all it's ancestors (parent chain)
	/// </summary>
	/// <param name="target">the target component that owns the callback(s)</param>
	/// <param name="eventName">the event name to look up in the component's
	/// callback list</param>
	/// <param name="options">tells the send how to behave (see vp_TargetEventOptions)</param>
	public static void SendUpwards(UnityEngine.Component target, string eventName, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		// The target is a Component, so GetCallback can climb from it to its parents when nothing
		// usable is registered on it.
		bool upwards = true;
		while (true)
		{
			// If the component lacks the name but its parent has it, the parent's callback runs.
			// Only the first match along the chain is called.
			Delegate callback = vp_TargetEventHandler.GetCallback(target, eventName, upwards, 0, options);
			// abort if no callback is registered for this event name
			if (callback == null)
			{
				vp_TargetEventHandler.ReportMissingReceiver(eventName, options);
				return;
			}

			// A cast failure moves on to the suffixed name, and that lookup starts again at the
			// original component.
			Action action;
			try{
				action = (Action)callback;
			}
			catch
			{
				eventName += "_";
				continue;
			}
			action();
			// Returns after the first successful call, so ancestors higher up the chain are not
			// notified.
			return;
		}
	}

}



/// <summary>
/// One-argument target events in slot 1. This slot is shared by every T, so an Action&lt;int&gt;
/// and an Action&lt;float&gt; registered under one name on one target end up under "Hit" and
/// "Hit_". Send and SendUpwards find the one that matches T through failed casts and suffixed
/// retries.
/// </summary>
public static class vp_TargetEvent<T>
{

	/// <summary>
	/// registers a callback for a named event. the target object can *send* any
	/// events but can only *receive* his (or any of his children's) named events
	/// </summary>
	/// <param name="target">the target object that owns the callback, can be any
	/// object</param>
	/// <param name="eventName">name of the event when, for instance, a target
	/// sends it</param>
	/// <param name="callback">the callback is the method to call as a response
	/// to a target sending the named event</param>
	public static void Register(object target, string eventName, Action<T> callback)
	{
		// If the target already holds a delegate of another argument type under this name, this
		// callback is stored under the name with '_' appended, as many times as needed.
		vp_TargetEventHandler.Register(target, eventName, callback, 1);
	}


	/// <summary>
	/// unregisters a callback from a certain target and event name
	/// </summary>
	/// <param name="target">the target to look up in the callback list</param>
	/// <param name="eventName">the event name to look up in the callback list</param>
	/// <param name="callback">the callback to unregister</param>
	public static void Unregister(object target, string eventName, Action<T> callback)
	{
		// The name is used exactly as passed, and suffixed names are not tried.
		vp_TargetEventHandler.Unregister(target, eventName, callback);
	}


	/// <summary>
	/// unregisters all callbacks with the designated target
	/// </summary>
	public static void Unregister(object target)
	{
		// This class has no Component overload, so passing a component also lands here. Callbacks
		// keyed by its transform are not touched.
		vp_TargetEventHandler.Unregister(target);
	}


	/// <summary>
	/// executes the callback(s) found in a target for a named event. 
	/// NOTE: while the callbacks can be static, the target must be a
	/// concrete object.
	/// </summary>
	/// <param name="target">the target component that owns the callback(s)</param>
	/// <param name="eventName">the event name to look up in the component's
	/// callback list</param>
	/// <param name="arg">an argument that the callback(s) will receive</param>
	/// <param name="options">tells the send how to behave (see vp_TargetEventOptions)</param>
	public static void Send(object target, string eventName, T arg, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		// Only the given target is checked. Its parents are never searched.
		bool upwards = false;
		while (true)
		{
			// Slot 1 is searched, and the lookup starts from the original target on every pass.
			Delegate callback = vp_TargetEventHandler.GetCallback(target, eventName, upwards, 1, options);
			// abort if no callback is registered for this event name
			if (callback == null)
			{
				vp_TargetEventHandler.ReportMissingReceiver(eventName, options);
				return;
			}

			// Trace with "Hit" holding Action<int> and "Hit_" holding Action<float>, sending
			// Send<float>("Hit"). The first pass fails the cast to Action<float>, so the name
			// becomes "Hit_". The second pass finds the float callback and calls it.
			Action<T> action;
			try
			{
				action = (Action<T>)callback;
			}
			catch
			{
				// the callback does not have this signature; try the next one
				eventName += "_";
				continue;
			}
			action(arg);
			// Returns once a callback of the right signature has run.
			return;
		}
	}


	/// <summary>
	/// executes the callback(s) found in any object for a named event, and will
	/// loop up through all the callback listeners in the chain until one is found.
	/// if trying to send an event to a component, this method will first try that
	/// object, followed by all it's ancestors (parent chain)
	/// </summary>
	/// <param name="target">the target component that owns the callback(s)</param>
	/// <param name="eventName">the event name to look up in the component's
	/// callback list</param>
	/// <param name="arg">an argument that the callback(s) will receive</param>
	/// <param name="options">tells the send how to behave (see vp_TargetEventOptions)</param>
	public static void SendUpwards(UnityEngine.Component target, string eventName, T arg, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		// Climbs from the component to its parents until a delegate stored under the current name
		// is found.
		bool upwards = true;
		while (true)
		{
			// A suffixed retry climbs again from the original component, so "Hit_" may be found on
			// a different ancestor than "Hit" was.
			Delegate callback = vp_TargetEventHandler.GetCallback(target, eventName, upwards, 1, options);
			// abort if no callback is registered for this event name
			if (callback == null)
			{
				vp_TargetEventHandler.ReportMissingReceiver(eventName, options);
				return;
			}

			// The cast picks out whether the delegate found is an Action<T> for this T.
			Action<T> action;
			try{
				action = (Action<T>)callback;
			}
			catch
			{
				eventName += "_";
				continue;
			}
			action(arg);
			// Only the first matching delegate is called, and the method returns.
			return;
		}
	}

}



/// <summary>
/// Two-argument target events in slot 2, following the same rules as the one-argument class. All
/// type pairs share this slot, so a name used with different argument types on one target is split
/// into '_'-suffixed entries.
/// </summary>
public static class vp_TargetEvent<T, U>
{

	/// <summary>
	/// registers a callback for a named event. the target object can *send* any
	/// events but can only *receive* his (or any of his children's) named events
	/// </summary>
	/// <param name="target">the target object that owns the callback, can be any
	/// object</param>
	/// <param name="eventName">name of the event when, for instance, a target
	/// sends it</param>
	/// <param name="callback">the callback is the method to call as a response
	/// to a target sending the named event</param>
	public static void Register(object target, string eventName, Action<T, U> callback)
	{
		// Same-typed delegates under one name are combined. A different pair of argument types
		// moves the callback to the next free suffixed name.
		vp_TargetEventHandler.Register(target, eventName, callback, 2);
	}


	/// <summary>
	/// unregisters a callback from a certain target and event name
	/// </summary>
	/// <param name="target">the target to look up in the callback list</param>
	/// <param name="eventName">the event name to look up in the callback list</param>
	/// <param name="callback">the callback to unregister</param>
	public static void Unregister(object target, string eventName, Action<T, U> callback)
	{
		// The name must match exactly, including any suffix Register added.
		vp_TargetEventHandler.Unregister(target, eventName, callback);
	}


	/// <summary>
	/// unregisters all callbacks with the designated target
	/// </summary>
	public static void Unregister(object target)
	{
		// Called with a component, this removes only entries keyed by the component itself. Its
		// methods stored under its transform stay.
		vp_TargetEventHandler.Unregister(target);
	}


	/// <summary>
	/// executes the callback(s) found in a target for a named event. 
	/// NOTE: while the callbacks can be static, the target must be a
	/// concrete object.
	/// </summary>
	/// <param name="target">the target component that owns the callback(s)</param>
	/// <param name="eventName">the event name to look up in the component's
	/// callback list</param>
	/// <param name="arg1">an argument that the callback(s) will receive</param>
	/// <param name="arg2">an argument that the callback(s) will receive</param>
	/// <param name="options">tells the send how to behave (see vp_TargetEventOptions)</param>
	public static void Send(object target, string eventName, T arg1, U arg2, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		// Looks only at the given target and never at its parents.
		bool upwards = false;
		while (true)
		{
			// Slot 2 is searched. On each retry only eventName changes, never target.
			Delegate callback = vp_TargetEventHandler.GetCallback(target, eventName, upwards, 2, options);
			// abort if no callback is registered for this event name
			if (callback == null)
			{
				vp_TargetEventHandler.ReportMissingReceiver(eventName, options);
				return;
			}

			// A failed cast means the delegate under this name takes other argument types, so the
			// loop retries with '_' appended.
			Action<T,U> action;
			try
			{
				action = (Action<T,U>)callback;
			}
			catch
			{
				// the callback does not have this signature; try the next one
				eventName += "_";
				continue;
			}
			action(arg1, arg2);
			// Returns after the first successful call.
			return;
		}
	}


	/// <summary>
	/// executes the callback(s) found in any object for a named event, and will
	/// loop up through all the callback listeners in the chain until one is found.
	/// if trying to send an event to a component, this method will first try that
	/// object, followed by all it's ancestors (parent chain)
	/// </summary>
	/// <param name="target">the target component that owns the callback(s)</param>
	/// <param name="eventName">the event name to look up in the component's
	/// callback list</param>
	/// <param name="arg1">an argument that the callback(s) will receive</param>
	/// <param name="arg2">an argument that the callback(s) will receive</param>
	/// <param name="options">tells the send how to behave (see vp_TargetEventOptions)</param>
	public static void SendUpwards(UnityEngine.Component target, string eventName, T arg1, U arg2, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		// Searches the component first, then its parents.
		bool upwards = true;
		while (true)
		{
			// Every pass climbs from the original component using the current, possibly suffixed,
			// name.
			Delegate callback = vp_TargetEventHandler.GetCallback(target, eventName, upwards, 2, options);
			// abort if no callback is registered for this event name
			if (callback == null)
			{
				vp_TargetEventHandler.ReportMissingReceiver(eventName, options);
				return;
			}

			// The cast decides whether the delegate found takes a T and a U.
			Action<T,U> action;
			try{
				action = (Action<T,U>)callback;
			}
			catch
			{
				eventName += "_";
				continue;
			}
			action(arg1, arg2);
			// Only the first delegate whose cast succeeds is called.
			return;
		}
	}

}



/// <summary>
/// Three-argument target events in slot 3, shared by all type triples. Collisions under one name
/// are resolved by '_' suffixes, as in the other target-event classes.
/// </summary>
public static class vp_TargetEvent<T, U, V>
{

	/// <summary>
	/// registers a callback for a named event. the target object can *send* any
	/// events but can only *receive* his (or any of his children's) named events
	/// </summary>
	/// <param name="target">the target object that owns the callback, can be any
	/// object</param>
	/// <param name="eventName">name of the event when, for instance, a target
	/// sends it</param>
	/// <param name="callback">the callback is the method to call as a response
	/// to a target sending the named event</param>
	public static void Register(object target, string eventName, Action<T, U, V> callback)
	{
		// A delegate of a different type already under this name on the target pushes this one to
		// a suffixed name.
		vp_TargetEventHandler.Register(target, eventName, callback, 3);
	}


	/// <summary>
	/// unregisters a callback from a certain target and event name
	/// </summary>
	/// <param name="target">the target to look up in the callback list</param>
	/// <param name="eventName">the event name to look up in the callback list</param>
	/// <param name="callback">the callback to unregister</param>
	public static void Unregister(object target, string eventName, Action<T, U, V> callback)
	{
		// The name is matched exactly, so callbacks under suffixed names need the suffixed name
		// here.
		vp_TargetEventHandler.Unregister(target, eventName, callback);
	}


	/// <summary>
	/// unregisters all callbacks with the designated target
	/// </summary>
	public static void Unregister(object target)
	{
		// Removes every entry keyed by target in all slots at once.
		vp_TargetEventHandler.Unregister(target);
	}


	/// <summary>
	/// executes the callback(s) found in a target for a named event. 
	/// NOTE: while the callbacks can be static, the target must be a
	/// concrete object.
	/// </summary>
	/// <param name="target">the target component that owns the callback(s)</param>
	/// <param name="eventName">the event name to look up in the component's
	/// callback list</param>
	/// <param name="arg1">an argument that the callback(s) will receive</param>
	/// <param name="arg2">an argument that the callback(s) will receive</param>
	/// <param name="arg3">an argument that the callback(s) will receive</param>
	/// <param name="options">tells the send how to behave (see vp_TargetEventOptions)</param>
	public static void Send(object target, string eventName, T arg1, U arg2, V arg3, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		// Only the given target is checked. If it is inactive or disabled without IncludeInactive,
		// nothing is sent.
		bool upwards = false;
		while (true)
		{
			// Slot 3 is searched from the original target on every pass.
			Delegate callback = vp_TargetEventHandler.GetCallback(target, eventName, upwards, 3, options);
			// abort if no callback is registered for this event name
			if (callback == null)
			{
				vp_TargetEventHandler.ReportMissingReceiver(eventName, options);
				return;
			}

			// A cast failure means the delegate takes other argument types. The catch adds '_' and
			// looks again.
			Action<T,U,V> action;
			try
			{
				action = (Action<T,U,V>)callback;
			}
			catch
			{
				// the callback does not have this signature; try the next one
				eventName += "_";
				continue;
			}
			action(arg1, arg2, arg3);
			// Returns after the first successful call.
			return;
		}
	}


	/// <summary>
	/// executes the callback(s) found in any object for a named event, and will
	/// loop up through all the callback listeners in the chain until one is found.
	/// if trying to send an event to a component, this method will first try that
	/// object, followed by all it's ancestors (parent chain)
	/// </summary>
	/// <param name="target">the target component that owns the callback(s)</param>
	/// <param name="eventName">the event name to look up in the component's
	/// callback list</param>
	/// <param name="arg1">an argument that the callback(s) will receive</param>
	/// <param name="arg2">an argument that the callback(s) will receive</param>
	/// <param name="arg3">an argument that the callback(s) will receive</param>
	/// <param name="options">tells the send how to behave (see vp_TargetEventOptions)</param>
	public static void SendUpwards(UnityEngine.Component target, string eventName, T arg1, U arg2, V arg3, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		// Climbs from the component to its parents until a delegate is found.
		bool upwards = true;
		while (true)
		{
			// The climb restarts from the original component for each suffixed name.
			Delegate callback = vp_TargetEventHandler.GetCallback(target, eventName, upwards, 3, options);
			// abort if no callback is registered for this event name
			if (callback == null)
			{
				vp_TargetEventHandler.ReportMissingReceiver(eventName, options);
				return;
			}

			// The cast decides whether the delegate found takes T, U and V.
			Action<T,U,V> action;
			try{
				action = (Action<T,U,V>)callback;
			}
			catch
			{
				eventName += "_";
				continue;
			}
			action(arg1, arg2, arg3);
			// Only the first matching delegate along the chain is called.
			return;
		}
	}

}



/// <summary>
/// this class contains all the event names and methods for vp_TargetEventReturn
/// </summary>
public static class vp_TargetEventReturn<R>
{

	/// <summary>
	/// registers a callback for a named event. the target object can *send* any
	/// events but can only *receive* his (or any of his children's) named events
	/// </summary>
	/// <param name="target">the target object that owns the callback, can be any
	/// object</param>
	/// <param name="eventName">name of the event when, for instance, a target
	/// sends it</param>
	/// <param name="callback">the callback is the method to call as a response
	/// to a target sending the named event</param>
	public static void Register(object target, string eventName, Func<R> callback)
	{
		// Slot 4 is shared by every R, so Func<int> and Func<bool> registered under one name on
		// one target are stored under "Name" and "Name_".
		vp_TargetEventHandler.Register(target, eventName, callback, 4);
	}


	/// <summary>
	/// unregisters a callback from a certain target and event name
	/// </summary>
	/// <param name="target">the target to look up in the callback list</param>
	/// <param name="eventName">the event name to look up in the callback list</param>
	/// <param name="callback">the callback to unregister</param>
	public static void Unregister(object target, string eventName, Func<R> callback)
	{
		// Removes this callback from exactly this name, which must include any suffix added by
		// Register.
		vp_TargetEventHandler.Unregister(target, eventName, callback);
	}


	/// <summary>
	/// unregisters all callbacks with the designated target
	/// </summary>
	public static void Unregister(object target)
	{
		// Typed as object, so every entry keyed by target is dropped in all slots, but callbacks
		// keyed by a component's transform stay.
		vp_TargetEventHandler.Unregister(target);
	}


	/// <summary>
	/// unregisters all callbacks with the designated target. the advantage with this
	/// method is we don't have to pass any nulls, avoiding awkward interfaces
	/// </summary>
	public static void Unregister(UnityEngine.Component component)
	{
		// The Component overload also removes this component's methods from entries keyed by its
		// transform.
		vp_TargetEventHandler.Unregister(component);
	}


	/// <summary>
	/// executes the callback(s) found in a target for a named event. 
	/// NOTE: while the callbacks can be static, the target must be a
	/// concrete object.
	/// </summary>
	/// <param name="target">the target component that owns the callback(s)</param>
	/// <param name="eventName">the event name to look up in the component's
	/// callback list</param>
	/// <param name="options">tells the send how to behave (see vp_TargetEventOptions)</param>
	public static R Send(object target, string eventName, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		// Only the given target is checked, and parents are never searched.
		bool upwards = false;
		while (true)
		{
			// Slot 4 is searched. Each retry starts again at the original target with the suffixed
			// name.
			Delegate callback = vp_TargetEventHandler.GetCallback(target, eventName, upwards, 4, options);
			// abort if no callback is registered for this event name
			if (callback == null)
			{
				vp_TargetEventHandler.ReportMissingReceiver(eventName, options);
				// With no receiver the caller gets default(R): 0, false or null depending on R.
				return default(R);
			}

			Func<R> func;
			try
			{
				func = (Func<R>)callback;
			}
			catch
			{
				// the callback does not have this signature; try the next one
				eventName += "_"; 
				continue;
			}
			// For a combined delegate every method runs, but only the value of the last one is
			// returned.
			return func();
		}
	}


	/// <summary>
	/// executes the callback(s) found in any object for a named event, and will
	/// loop up through all the callback listeners in the chain until one is found.
	/// if trying to send an event to a component, this method will first try that
	/// object, followed by all it's ancestors (parent chain)
	/// </summary>
	/// <param name="target">the target component that owns the callback(s)</param>
	/// <param name="eventName">the event name to look up in the component's
	/// callback list</param>
	/// <param name="options">tells the send how to behave (see vp_TargetEventOptions)</param>
	public static R SendUpwards(UnityEngine.Component target, string eventName, vp_TargetEventOptions options = vp_TargetEventOptions.DontRequireReceiver)
	{
		// Climbs from the component to its parents until a delegate is found, then returns that
		// delegate's result.
		bool upwards = true;
		while (true)
		{
			// Each suffixed retry climbs again from the original component.
			Delegate callback = vp_TargetEventHandler.GetCallback(target, eventName, upwards, 4, options);
			// abort if no callback is registered for this event name
			if (callback == null)
			{
				vp_TargetEventHandler.ReportMissingReceiver(eventName, options);
				// Returns default(R) when no ancestor has a delegate under the current name, for
				// example null when R is a reference type.
				return default(R);
			}

			Func<R> func;
			try
			{
				// A cast failure means the delegate under this name returns another type, so the
				// loop retries with '_' appended. Otherwise the result of the last method in the
				// delegate is returned.
				func = (Func<R>)callback;
			}
			catch
			{
				// the callback does not have this signature; try the next one
				eventName += "_"; 
				continue;
			}
			return func();
		}
	}

}
