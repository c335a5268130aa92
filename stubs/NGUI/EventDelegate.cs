// Stands in for the NGUI library: EventDelegate, a callback or a target's method by name, kept in the event lists of widgets.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;

	private Callback callback;

	public EventDelegate(Callback _call)
	{
		this.callback = _call;
	}

	public EventDelegate(MonoBehaviour _target, string _methodName)
	{
		this.target = _target;
		this.methodName = _methodName;
	}

	public bool Execute()
	{
		if (this.callback != null)
		{
			this.callback();
			return true;
		}
		if (this.target == null || string.IsNullOrEmpty(this.methodName))
		{
			return false;
		}
		for (System.Type type = this.target.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(this.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(this.target, null);
				return true;
			}
		}
		return false;
	}

	public override bool Equals(object _obj)
	{
		if (_obj is Callback call)
		{
			return this.callback != null && this.callback.Equals(call);
		}
		if (_obj is EventDelegate del)
		{
			if (this.callback != null)
			{
				return this.callback.Equals(del.callback);
			}
			return del.callback == null && this.target == del.target && this.methodName == del.methodName;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return this.callback != null ? this.callback.GetHashCode() : (this.methodName ?? string.Empty).GetHashCode();
	}

	public static void Execute(List<EventDelegate> _list)
	{
		if (_list == null)
		{
			return;
		}
		// A handler may change the list while it runs, as in the library.
		for (int i = 0; i < _list.Count; i++)
		{
			EventDelegate del = _list[i];
			if (del == null)
			{
				continue;
			}
			del.Execute();
			if (del.oneShot && i < _list.Count && _list[i] == del)
			{
				_list.RemoveAt(i);
				i--;
			}
		}
	}

	public static EventDelegate Add(List<EventDelegate> _list, Callback _callback)
	{
		return Add(_list, _callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> _list, Callback _callback, bool _oneShot)
	{
		if (_list == null)
		{
			return null;
		}
		foreach (EventDelegate del in _list)
		{
			if (del != null && del.Equals(_callback))
			{
				return del;
			}
		}
		EventDelegate added = new EventDelegate(_callback);
		added.oneShot = _oneShot;
		_list.Add(added);
		return added;
	}

	public static void Add(List<EventDelegate> _list, EventDelegate _ev)
	{
		if (_list != null && !_list.Contains(_ev))
		{
			_list.Add(_ev);
		}
	}

	public static void Set(List<EventDelegate> _list, Callback _callback)
	{
		if (_list != null)
		{
			_list.Clear();
			_list.Add(new EventDelegate(_callback));
		}
	}

	public static bool Remove(List<EventDelegate> _list, Callback _callback)
	{
		if (_list == null)
		{
			return false;
		}
		for (int i = 0; i < _list.Count; i++)
		{
			if (_list[i] != null && _list[i].Equals(_callback))
			{
				_list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
