/*
 * The physics bodies of a model: the colliders and rigid bodies under its root. In Collision mode
 * the colliders are on and the bodies follow the animation (kinematic); in ragdoll mode the bodies
 * move by physics; Disabled turns the colliders off. BindColliders picks up the colliders after the
 * model's ragdoll parts were rebuilt and gives them the current mode.
 */
using UnityEngine;

public class PhysicsBodyInstance
{
	private readonly Transform root;

	private EnumColliderMode mode = EnumColliderMode.Collision;

	private Collider[] colliders = new Collider[0];

	private Rigidbody[] bodies = new Rigidbody[0];

	public PhysicsBodyInstance(Transform _root)
	{
		root = _root;
		BindColliders();
	}

	public EnumColliderMode ColliderMode
	{
		get
		{
			return mode;
		}
		set
		{
			mode = value;
			apply();
		}
	}

	public void BindColliders()
	{
		colliders = root.GetComponentsInChildren<Collider>();
		bodies = root.GetComponentsInChildren<Rigidbody>();
		apply();
	}

	public void AddImpulse(Vector3 _impulse)
	{
		foreach (Rigidbody body in bodies)
		{
			body.AddForce(_impulse, ForceMode.Impulse);
		}
	}

	private void apply()
	{
		foreach (Collider collider in colliders)
		{
			collider.enabled = mode != EnumColliderMode.Disabled;
		}
		foreach (Rigidbody body in bodies)
		{
			body.isKinematic = mode != EnumColliderMode.Radgdoll;
		}
	}
}
