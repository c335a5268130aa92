/*
 * An object that serializes itself to bytes and carries a settable dirty flag.
 */
using System;

public interface Serializable
{
  byte[] Serialize();

  bool IsDirty { get; set; }
}
