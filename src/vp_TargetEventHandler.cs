/////////////////////////////////////////////////////////////////////////////////
//
//	vp_TargetEventHandler.cs
//
//	description:	this is the core class behind vp_TargetEvent.
//
/////////////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Central store behind vp_TargetEvent. There is one dictionary per event data type, and each maps
/// a target object to a table from event name to delegate. Register files a delegate under target
/// and name, GetCallback finds one for a target or its parents, and the Unregister overloads prune
/// entries. When a name is already taken on a target by a delegate of another type, Register
/// appends '_' until it finds a free or same-typed slot. The senders in vp_TargetEvent retry with
/// the same suffixes when a cast fails.
/// </summary>
internal static class vp_TargetEventHandler
{
	// NOTE: the list will always have 8 dictionaries, one per event data type:
	// 0: vp_TargetEvent
	// 1: vp_TargetEvent<T>
	// 2: vp_TargetEvent<T, U>
	// 3: vp_TargetEvent<T, U, V>
	// 4: vp_TargetEventReturn<R>

	private static List<Dictionary<object, Dictionary<string, Delegate>>> m_Callbacks;
	/// <summary>
	/// Built lazily with eight empty dictionaries, so indexes 0 to 7 are valid. ClearAll sets the
	/// backing field to null, and the next access rebuilds everything empty.
	/// </summary>
	static List<Dictionary<object, Dictionary<string, Delegate>>> Callbacks
	{
		get
		{
			if (m_Callbacks == null)
			{
				m_Callbacks = new List<Dictionary<object, Dictionary<string, Delegate>>>(100);
				for (int v = 0; v < 8; v++)
					m_Callbacks.Add(new Dictionary<object, Dictionary<string, Delegate>>(100)); 
			}
			return m_Callbacks; 
		}
	}


	public static void Register(object target, string eventName, Delegate callback, int eventDataType)
	{
		// perform safety checks
		if (target == null) 
		{ 
			Debug.LogWarning("Warning (sent from " + vp_Utility.GetErrorLocation(2, false) + ") A target object must be supplied when registering callbacks with vp_TargetEventHandler. No callbacks registered");
			return;
		}
		if (string.IsNullOrEmpty(eventName)) 
		{ 
			Debug.LogWarning("Warning (sent from " + vp_Utility.GetErrorLocation(2, false) + ") An event name must be supplied when registering callbacks with vp_TargetEventHandler. No callbacks registered");
			return; 
		}
		if (callback == null) 
		{ 
			Debug.LogWarning("Warning (sent from " + vp_Utility.GetErrorLocation(2, false) + ") A callback must be supplied when registering callbacks with vp_TargetEventHandler. No callbacks registered");
			return; 
		}
		// The check is made on the method name. Lambdas and anonymous methods get names that start
		// with '<'.
		if (callback.Method.Name.StartsWith("<")) 
		{ 
			Debug.LogWarning("Warning (sent from " + vp_Utility.GetErrorLocation(2, false) + ") Callback should not be an anonymous method when registering callbacks with vp_TargetEventHandler, as callbacks cannot be removed while using this type of method. No callbacks registered");
			return; 
		}

		// store callback
		if (!Callbacks[eventDataType].ContainsKey(target))
			Callbacks[eventDataType].Add(target, new Dictionary<string, Delegate>(100));

		// The ContainsKey/Add step above guarantees this TryGetValue succeeds, so callbackList is
		// never null here.
		Dictionary<string, Delegate> callbackList;
		Callbacks[eventDataType].TryGetValue(target, out callbackList);
		Delegate existing;
		// Example in slot 1: an Action<int> registered as "Hit" is stored under "Hit". A later
		// Action<float> finds "Hit" holding another delegate type and is stored as "Hit_". A
		// second Action<float> passes "Hit" (type mismatch), reaches "Hit_" (same type) and is
		// combined into it.
		for (; ; )	// 'try' method until we find an empty target/name callback pair
		{
			callbackList.TryGetValue(eventName, out existing);
			if (existing == null)
			{
				// target/name callback pair not already used, just add it to the list
				callbackList.Add(eventName, callback);
				break;
			}
			else
			{
				// check for identical method
				if (existing.GetType() == callback.GetType())
				{
					// we have identical method signatures; store as delegate
					callback = Delegate.Combine(existing, callback);
					if (callback != null)
					{
						// Remove followed by Add replaces the entry. The combined delegate calls
						// the existing methods first and then the new one.
						callbackList.Remove(eventName);
						callbackList.Add(eventName, callback);	// <- overwrite callback entry with new delegate
					}

					break;
				}
				else
				{
					// target/name callback pair already used, *and* the method signatures are not identical; append '_' and try again
					eventName += "_";
				}
			}
		}
	}


	public static void Unregister(object target, string eventName = null, Delegate callback = null)
	{
		// Work only continues when both are null (drop everything for the target) or both are set
		// (remove one callback from one name). Passing just one of them does nothing.
		if (eventName == null && callback != null)
			return;
		
		if (callback == null && eventName != null)
			return;

		// No event data type is known here, so all eight dictionaries are searched.
		for (int i = 0; i < 8; i++)
			Unregister(target, i, eventName, callback);

	}


	/// <summary>
	/// Drops the component's own entries in every slot. It also removes, from entries keyed by the
	/// component's transform, every delegate whose Target is this component.
	/// </summary>
	public static void Unregister(UnityEngine.Component target)		// shortcut for quick unregistration of all callbacks for any UnityEngine.Component
	{
		if (target == null)
			return;
		for (int i = 0; i < 8; i++)
			Unregister(i, target);

	}


	private static void Unregister(int eventDataType, UnityEngine.Component target)
	{
		if (target == null)
			return;

		Dictionary<string, Delegate> callbacksByName;
		if (Callbacks[eventDataType].TryGetValue(target, out callbacksByName))
			Callbacks[eventDataType].Remove(target);

		// Callbacks whose Target is the component may be stored under its transform as the key, so
		// that table is searched too.
		object transformKey = target.transform;
		if (transformKey == null)
			return;
		
		// get all callbacks from this event data type and the target's transform
		if (!Callbacks[eventDataType].TryGetValue(transformKey, out callbacksByName))
			return;

		// store all the registered callback names
		List<string> eventNames = new List<string>(callbacksByName.Keys);

		// iterate through all callbacks attached to the transform and remove any that match the UnityEngine.Component we're now unregistering
		foreach (string eventName in eventNames)
		{
			if (eventName == null)
				continue; 
			
			// fetch the list of callbacks with the current event name
			Delegate callbackList;
			if (!callbacksByName.TryGetValue(eventName, out callbackList))
				continue;

			// safety
			if (callbackList == null)
				continue;

			// fetch all the callbacks with the current event name
			Delegate[] callbacks = callbackList.GetInvocationList();

			// safety
			if (callbacks == null || callbacks.Length < 1)
				continue;

			// iterate backwards through all callbacks with the current event name and remove those that are registered with the UnityEngine.Component we're removing
			for (int i = callbacks.Length - 1; i > -1; i--)
			{
				if (callbacks[i].Target != target)
					continue;
				// remove the entire list and create a new one that only contains the remaining callbacks
				callbacksByName.Remove(eventName);
				var newList = Delegate.Remove(callbackList, callbacks[i]);
				callbackList = newList;
				// When nothing remains, the name is left out. The transform's entry itself stays
				// even if it ends up empty.
				if (newList != null && newList.GetInvocationList().Length > 0)
					callbacksByName.Add(eventName, newList);
			}
		}
	}


	private static void Unregister(object target, int eventDataType, string eventName, Delegate callback)		// at minimum removes all callbacks with a certain target object, but can also selectively remove callbacks based on event name and callback
	{
		if (target == null) 
			return;
		Dictionary<string, Delegate> callbacksByName;
		// Returns early when the target has no table, a null table or an empty one.
		if (!Callbacks[eventDataType].TryGetValue(target, out callbacksByName) || callbacksByName == null || callbacksByName.Count == 0)
			return;

		// remove all callbacks that our target object is registered to listen to
		if (eventName == null && callback == null)
		{
			Callbacks[eventDataType].Remove(target);
			return;
		}

		Delegate existing;
		// eventName is matched exactly, so a callback filed under a '_'-suffixed name must be
		// removed using that suffixed name.
		if (callbacksByName.TryGetValue(eventName, out existing))
		{
			if (existing != null)
			{
				callbacksByName.Remove(eventName);
				// Delegate.Remove takes out the last occurrence of callback. If nothing is left
				// the result is null, and the name stays removed.
				existing = Delegate.Remove(existing, callback);
				if (existing != null)
					if (existing.GetInvocationList() != null)
						callbacksByName.Add(eventName, existing);
			}
			else
			{
				callbacksByName.Remove(eventName);
			}

			// if the lookup dictionary is now empty, remove the target entry
			if (callbacksByName.Count <= 0)
				Callbacks[eventDataType].Remove(target);
		}

	}


	public static void ClearAll()
	{
		m_Callbacks = null;
	}


	/// <summary>
	/// Returns the delegate stored under eventName for target, or null. With upwards false only the
	/// target itself is checked. With upwards true, whenever the target is skipped, has no table or
	/// lacks the name, the search moves on to whatever vp_Utility.GetParent returns for it. It
	/// stops at the first hit or when no parent is returned.
	/// </summary>
	public static Delegate GetCallback(object target, string eventName, bool upwards, int eventDataType, vp_TargetEventOptions options)
	{
		if (target == null)
			return null;

		if (string.IsNullOrEmpty(eventName))
			return null;

		Delegate retval;
		while (true)
		{
			retval = null;
			bool skipTarget = false;

			// if options are properly set, prevent sending this event if the target is deactivated
			if ((options & vp_TargetEventOptions.IncludeInactive) != vp_TargetEventOptions.IncludeInactive)
			{
				GameObject targetGameObject = target as GameObject;
				if (targetGameObject != null)
				{
					if (!vp_Utility.IsActive(targetGameObject))
					{
						if (!upwards)
							return null;
						skipTarget = true;
					}
				}
				else
				{
					Behaviour targetBehaviour = target as Behaviour;
					if (targetBehaviour != null)
					{
						if (!targetBehaviour.enabled || !vp_Utility.IsActive(targetBehaviour.gameObject))
						{
							if (!upwards)
								return null;
							skipTarget = true;
						}
					}
				}
			}

			// try to fetch the callback from the callback list of this target
			if (!skipTarget)
			{
				Dictionary<string, Delegate> callbackListNames = null;
				if (!Callbacks[eventDataType].TryGetValue(target, out callbackListNames))
				{
					if (!upwards)
						return null;
				}
				else if (!callbackListNames.TryGetValue(eventName, out retval))
				{
					if (!upwards)
						return null;
				}
			}

			// Stops at the first delegate found, so a matching callback on an ancestor is never
			// combined with one found lower down.
			if (retval != null || !upwards)
				break;

			// no callback found on this target, try again with its parent
			target = vp_Utility.GetParent(target as Component);
			if (target == null)
				break;

		}

		return retval;
	}


	/// <summary>
	/// Only logs the problem and never throws. Without RequireReceiver a missing receiver is
	/// silent.
	/// </summary>
	public static void ReportMissingReceiver(string eventName, vp_TargetEventOptions options)
	{
		if ((options & vp_TargetEventOptions.RequireReceiver) != vp_TargetEventOptions.RequireReceiver)
			return;

		Debug.LogError("Error (sent from " + vp_Utility.GetErrorLocation(2, false) + ") Event '" + eventName + "' was sent, but there are no registered listeners to receive it, and the event was attempted using option 'RequireReceiver'.");
	}


	/// <summary>
	/// Builds a text listing of every registered callback, grouped per target object. Each target's
	/// section holds its event names, and each name is followed by the reflected type, the return
	/// type alias, the method name and the "(type name,...)" parameter list of every method in its
	/// delegate. Entries for the same target from several event data types are appended under one
	/// key.
	/// </summary>
	public static string Dump()
	{
		// get all events and create a string listing all the callbacks attached to each event
		Dictionary<object, string> registeredCallbacks = new Dictionary<object, string>();
		foreach (var eventDataTypes in Callbacks)
		{
			foreach (var key in eventDataTypes.Keys)
			{
				string debugString = string.Empty;
				if (key == null) continue;
				Dictionary<string, Delegate> callbackListNames;
				if (eventDataTypes.TryGetValue(key, out callbackListNames))
				{
					foreach (var lookupName in callbackListNames.Keys)
					{
						// create string of the callback lookup name
						debugString += "\n" + lookupName;
						Delegate method;
						bool isDelegate = false;
						// The name was already written, so an empty name still appears as a blank
						// line.
						if (string.IsNullOrEmpty(lookupName))
							continue;
						if (callbackListNames.TryGetValue(lookupName, out method) && method != null)
						{
							// More than one invocation means a combined delegate. It is marked
							// with " {" and each method is indented three spaces, and no closing
							// brace is written.
							if (method.GetInvocationList().Length > 1)
							{
								isDelegate = true;
								debugString += " {";
							}

							// add each callback
							foreach (var callback in method.GetInvocationList())
							{
								debugString += (!isDelegate ? string.Empty : "   ") + callback.Method.ReflectedType + ".";

								// write the method arguments (with argument names)
								string arguments = string.Empty;
								foreach (var parameter in callback.Method.GetParameters())
									arguments += vp_Utility.GetTypeAlias(parameter.ParameterType) + " " + parameter.Name + ",";
								if (arguments.Length > 0)
									arguments = arguments.Remove(arguments.LastIndexOf(","));
								debugString += vp_Utility.GetTypeAlias(callback.Method.ReturnType) + " ";
								if (callback.Method.Name.Contains("<"))
								{
									// remove the <...> from the method name for anonymous methods. an example of
									// a typical anonymous method name is <Example>m__2 - what we really want
									// is the actual variable name, in this case it's just 'Example'.
									var anonName = callback.Method.Name.TrimStart(new char[]{ '<' });
									anonName = anonName.Remove(anonName.IndexOf('>'));
									debugString += anonName;
								}
								else
									debugString += callback.Method.Name;
								debugString += "(" + arguments + ")";
							}
						}
					}
				}

				// store callback list for this target
				string stored;
				// The same target may appear in several slots, so its text from a later slot is
				// appended to what is already stored.
				if (!registeredCallbacks.TryGetValue(key, out stored))
					registeredCallbacks.Add(key, debugString);
				else
				{
					registeredCallbacks.Remove(key);
					registeredCallbacks.Add(key, stored + debugString);
				}
			}
		}

		// return the result
		string retval = "vp_TargetEvent callbacks:\n";
		foreach (var key in registeredCallbacks.Keys)
		{
			if (key == null)
				continue;
			retval += key.ToString() + ":";
			string callbackText;
			if (registeredCallbacks.TryGetValue(key, out callbackText))
				retval += callbackText;
		}
		return retval;
	}
}
