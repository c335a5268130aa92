/*
 * Hides the locking scheme: it runs delegates synchronized, optionally returning their value, and
 * adds to an int atomically.
 */
using System;

public interface IThreadingSemantics
{
  void Synchronize(AtomicActionDelegate _delegate);

  T Synchronize<T>(Func<T> _delegate);

  int InterlockedAdd(ref int _number, int _add);
}
