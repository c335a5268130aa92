using UnityEngine;

/// <summary>
/// A vehicle that rolls on the ground: MoveEntityHeaded drives it by a direction along its
/// heading (or in world space), with gravity, block collision and rolling friction.
/// </summary>
public class EntityCar : EntityVehicle
{
	public void MoveEntityHeaded(Vector3 _direction, bool _bIsDirAbsolute)
	{
		float speed = landMovementFactor * speedModifier;
		if (_bIsDirAbsolute)
		{
			motion.x += _direction.x * speed;
			motion.z += _direction.z * speed;
		}
		else
		{
			Move(_direction, speed, MaxVelocity);
		}
		motion.y -= world.Gravity;
		entityCollision(motion);
		float friction = onGround ? 0.8f : 0.98f;
		motion.x *= friction;
		motion.z *= friction;
		motion.y *= 0.98f;
	}
}
