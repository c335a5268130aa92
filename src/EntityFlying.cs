/*
 * Applies one tick of movement to a flying enemy and picks damping by state. Dead bodies only get
 * gravity and drag. In water or lava there is weak thrust and heavy damping. Otherwise the
 * friction comes from the air or from the block underfoot. Every live branch calls Move, then
 * entityCollision, then scales motion.
 */
using UnityEngine;

public class EntityFlying : EntityEnemy
{
    public EntityFlying()
    {
    }

    public override void MoveEntityHeaded(Vector3 _direction)
    {
        if (AttachedToEntity != null)
        {
            return;
        }

        if (IsDead())
        {
            entityCollision(motion);
            // Gravity of 0.08 per tick, then drag on every axis.
            motion.y -= 0.08f;
            motion.y *= 0.98f;
            motion.x *= 0.91f;
            motion.z *= 0.91f;
        }
        else if (IsInWater())
        {
            Move(_direction, 0.02f, 1f);
            entityCollision(motion);
            motion *= 0.8f;
        }
        else if (IsInLava())
        {
            Move(_direction, 0.02f, 1f);
            entityCollision(motion);
            motion *= 0.5f;
        }
        else
        {
            float friction = 0.91f;
            if (onGround)
            {
                friction = 0.55f;
                // The block sampled is the one just below the bottom of the bounding box.
                int blockType = world.GetBlock(Utils.Fastfloor(position.x), Utils.Fastfloor(boundingBox.min.y) - 1, Utils.Fastfloor(position.z)).type;
                if (blockType > 0)
                {
                    // The lower bound keeps the cube in the next line from dividing by zero.
                    friction = Mathf.Clamp(Block.list[blockType].blockMaterial.Friction, 0.01f, 1f);
                }
            }
            // On ground with friction 0.55, the cube is about 0.166, thrustScale is about 0.98 and thrust
            // is about 0.098. In the air thrustScale is not used.
            float thrustScale = 0.163f / (friction * friction * friction);
            Move(_direction, !onGround ? 0.02f : 0.1f * thrustScale, 1f);
            entityCollision(motion);
            motion *= friction;
        }
    }
}
