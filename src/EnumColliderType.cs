/*
 * Collider type flags, where All (3) is Normal (1) plus Detail (2).
 */
using System;

[Flags]
public enum EnumColliderType
{
	None = 0,
	Normal = 1,
	Detail = 2,
	All = 3
}
