/*
 * Implements IThreadingSemantics by running each delegate while holding a monitor lock on one
 * shared object, and by using Interlocked for additions.
 */
using System;
using System.Threading;

public class ThreadSafeSemantics : IThreadingSemantics
{
	private object monitor;

	public ThreadSafeSemantics()
	{
		// Without an argument the instance locks on itself; passing a shared object makes several
		// instances serialise against each other.
		monitor = this;
	}

	public ThreadSafeSemantics(object _monitor)
	{
		monitor = _monitor;
	}

	public void Synchronize(AtomicActionDelegate _delegate)
	{
		object obj = monitor;
		Monitor.Enter(obj);
		// The finally block releases the lock even if the delegate throws.
		try
		{
			_delegate();
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	public int InterlockedAdd(ref int _number, int _add)
	{
		return Interlocked.Add(ref _number, _add);
	}

	public T Synchronize<T>(Func<T> _delegate)
	{
		object obj = monitor;
		Monitor.Enter(obj);
		try
		{
			return _delegate();
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}
}
