/*
 * Disposable timer that exposes the elapsed time as a long count of microseconds.
 */
using System;

public interface ITimer : IDisposable
{
  long ElapsedMicroseconds { get; }
}
