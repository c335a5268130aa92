/*
 * Collider of a body part: it exposes its Transform and configuration, and the collider mode can
 * only be set, not read.
 */
using UnityEngine;

public interface IBodyColliderInstance
{
	Transform Transform { get; }

	EnumColliderMode ColliderMode { set; }

	PhysicsBodyColliderConfiguration Config { get; }
}
