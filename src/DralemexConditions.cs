/*
 * Flag set of scoring conditions; MagnumKill uses the bit value 2, and the bit value 1 has no
 * name.
 */
using System;

[Flags]
public enum DralemexConditions
{
  MagnumKill = 2
}
