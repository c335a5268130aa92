/*
 * Disposable handle on a chunk position that is tied to its owning SharedChunkObserverCache and
 * can be referenced.
 */
using System;

public interface ISharedChunkObserver : IDisposable
{
  void Reference();

  Vector2i ChunkPos { get; }

  SharedChunkObserverCache Owner { get; }
}
