/*
 * Collects work items from any thread; DoWork hands every item collected so far to the given
 * action on the calling thread.
 */
using System;
using System.Collections.Generic;

public class WorkBatch<T>
{
	private List<T> pending = new List<T>();

	private List<T> working = new List<T>();

	public void Add(T _item)
	{
		lock (this.pending)
		{
			this.pending.Add(_item);
		}
	}

	public void DoWork(Action<T> _action)
	{
		lock (this.pending)
		{
			List<T> t = this.working;
			this.working = this.pending;
			this.pending = t;
		}
		for (int i = 0; i < this.working.Count; i++)
		{
			_action(this.working[i]);
		}
		this.working.Clear();
	}
}
