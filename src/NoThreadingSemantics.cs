/*
 * Same contract with no locking: delegates run directly, and the addition is a plain, non-atomic
 * read-modify-write for single-threaded use.
 */
using System;

public class NoThreadingSemantics : IThreadingSemantics
{
	public void Synchronize(AtomicActionDelegate _delegate)
	{
		_delegate();
	}

	public T Synchronize<T>(Func<T> _delegate)
	{
		return _delegate();
	}

	public int InterlockedAdd(ref int _number, int _add)
	{
		return (_number += _add);
	}
}
