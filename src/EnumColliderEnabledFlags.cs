/*
 * Collider enable flags, where All (3) combines Collision (1) and Ragdoll (2).
 */
using System;

[Flags]
public enum EnumColliderEnabledFlags
{
    Disabled = 0,
    Collision = 1,
    Ragdoll = 2,
    All = 3,
}
