/////////////////////////////////////////////////////////////////////////////////
//
//	vp_GlobalEventReturn.cs
//
//	description:	This is the return-value equivalent of vp_GlobalEvent.
//					Use this to create global events that return a value.
//
/////////////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds, per event name, a list of callbacks that take three arguments and return R, and Send
/// calls each of them in the order they were registered. Static fields belong to each closed
/// generic type, so vp_GlobalEventReturn&lt;int,int,int,bool&gt; and
/// vp_GlobalEventReturn&lt;int,int,int,float&gt; keep separate tables even when they use the same
/// event name.
/// </summary>
public static class vp_GlobalEventReturn<T, U, V, R>
{
	 
	/// <summary>
	/// Maps each event name to a List of callbacks. Register creates an entry the first time a name
	/// is used. Unregister only shrinks the list and never deletes the entry.
	/// </summary>
	private static Hashtable m_Callbacks = new Hashtable();

	/// <summary>
	/// adds a listener to the event. any global script can
	/// register its methods to an event
	/// </summary>
	public static void Register(string name, vp_GlobalCallbackReturn<T, U, V, R> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("Parameter name is null or empty.");

		if (callback == null)
			throw new ArgumentNullException("Parameter callback is null.");

		List<vp_GlobalCallbackReturn<T, U, V, R>> callbackList = (List<vp_GlobalCallbackReturn<T, U, V, R>>)(m_Callbacks[name]);
		// The first Register for a name creates its list. Every later Register for that name
		// appends to the same list.
		if (callbackList == null)
		{
			callbackList = new List<vp_GlobalCallbackReturn<T, U, V, R>>();
			m_Callbacks.Add(name, callbackList);
		}
		// There is no duplicate check. Registering the same callback twice stores it twice, and
		// Send then calls it twice.
		callbackList.Add(callback);
	}


	/// <summary>
	/// removes a listener from the event
	/// </summary>
	public static void Unregister(string name, vp_GlobalCallbackReturn<T, U, V, R> callback)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("Parameter name is null or empty.");

		if (callback == null)
			throw new ArgumentNullException("Parameter callback is null.");

		List<vp_GlobalCallbackReturn<T, U, V, R>> callbackList = (List<vp_GlobalCallbackReturn<T, U, V, R>>)(m_Callbacks[name]);
		// List.Remove drops only the first matching entry. The list stays in the table even after
		// it is emptied. A later Send then finds an empty list, returns default(R), and does not
		// throw under REQUIRE_LISTENER.
		if (callbackList != null)
			callbackList.Remove(callback);
		else
			throw new ArgumentException("Parameter callback can't be removed because '" + name + "' event has no registered callbacks.");

	}


	/// <summary>
	/// sends a named event. use this when the mode is not important
	/// to the caller
	/// </summary>
	public static R Send(string name, T arg1, U arg2, V arg3)
	{
		// Defaults to DONT_REQUIRE_LISTENER, so an event nobody listens to just yields default(R).
		return Send(name, arg1, arg2, arg3, vp_GlobalEventMode.DONT_REQUIRE_LISTENER);
	}


	/// <summary>
	/// sends a named event and includes a mode parameter. use this when the mode
	/// *is* important to the caller (e.g. REQUIRE_LISTENER requires that there are callbacks
	/// registered when the event is sent, and will throw an exception if there are none)
	/// </summary>
	public static R Send(string name, T arg1, U arg2, V arg3, vp_GlobalEventMode mode)
	{
		if (string.IsNullOrEmpty(name))
			throw new ArgumentNullException("Parameter name is null or empty.");

		// For a value-type argument this comparison is always false. Only null references and
		// empty nullables are rejected here.
		if (arg1 == null)
			throw new ArgumentNullException("Parameter arg1 is null.");
		if (arg2 == null)
			throw new ArgumentNullException("Parameter arg2 is null.");
		if (arg3 == null)
			throw new ArgumentNullException("Parameter arg3 is null.");

		List<vp_GlobalCallbackReturn<T, U, V, R>> callbackList = (List<vp_GlobalCallbackReturn<T, U, V, R>>)(m_Callbacks[name]);
		if (callbackList != null)
		{
			R retval = default(R);
			// Each call overwrites retval. With two callbacks returning 3 and then 7, Send returns
			// 7 and the 3 is discarded.
			foreach (vp_GlobalCallbackReturn<T, U, V, R> callback in callbackList)
				retval = callback(arg1, arg2, arg3);
			return retval;
		}
		else
		{
			// This only happens when the name was never registered. An emptied list takes the
			// branch above instead.
			if (mode == vp_GlobalEventMode.REQUIRE_LISTENER)
				throw new MissingReferenceException("Global event '" + name + "' was sent with option REQUIRE_LISTENER but has no registered callbacks.");

			return default(R);	// <- return the default value if there are no callbacks

		}

	}

}
