/*
 * Makes a grounded entity with a target attack a block in its way, once it has stopped moving.
 * CanExecute runs only when the path is finished or blocked and horizontal motion is near zero. It
 * probes for a block only every 31st call. CanAttackBlocks checks a fixed order of cells at and
 * ahead of the entity, facing the target, and returns the first cell that blocks movement together
 * with the pitch to attack at. Update swings once every 26 Updates. IsPathUsageBlocked rejects
 * paths whose end lies away from the target.
 */
using Legacy;
using UnityEngine;

public class EAIBreakBlock : EAIBase
{
    public EAIBreakBlock()
    {
        this.MutexBits = 8;
        this.probeCooldown = 30;
    }

    private static bool IsBlockBreakable(EntityAlive entity, int x, int y, int z, out BlockValue outBlock)
    {
        outBlock = entity.world.GetBlock(x, y, z);
        // A cell counts as breakable when its block type reports movement blocked at that
        // position, with no particular face.
        return Block.list[outBlock.type].IsMovementBlocked(entity.world, new Vector3i(x, y, z), outBlock, BlockFace.None);
    }

    public static bool CanAttackBlocks(EntityAlive theEntity)
    {
        float attackAngle;
        Vector3i attackAddPos;
        BlockValue attackBlockValue;
        // Discards the angle, offset and block, and only reports whether any probed cell blocks
        // movement.
        return EAIBreakBlock.CanAttackBlocks(theEntity, EAIBreakBlock.YawForBreaking(theEntity), out attackAngle, out attackAddPos, out attackBlockValue);
    }

    /// <summary>
    /// Probe order: the cell above foot level with pitch 0, the foot cell with pitch -65, then
    /// cells one and two steps along the facing signs x2 and z2 at head and foot level, then
    /// single-axis steps. attackAddPos is the offset from the entity's cell.
    /// </summary>
    public static bool CanAttackBlocks(EntityAlive theEntity, float yawAngle, out float attackAngle, out Vector3i attackAddPos, out BlockValue attackBlockValue)
    {
        int x = Utils.Fastfloor(theEntity.position.x);
        // Adding 0.5 before flooring rounds the feet height to the nearest block.
        int y = Utils.Fastfloor(theEntity.position.y + 0.5f);
        int z = Utils.Fastfloor(theEntity.position.z);
        attackAddPos = new Vector3i(0, 1, 0);
        bool found = EAIBreakBlock.IsBlockBreakable(theEntity, x, y + 1, z, out attackBlockValue);
        attackAngle = 0f;
        if (!found)
        {
            attackAddPos = new Vector3i(0, 0, 0);
            found = EAIBreakBlock.IsBlockBreakable(theEntity, x, y, z, out attackBlockValue);
            attackAngle = -65f;
        }

        if (!found)
        {
            int x2 = 0;
            int z2 = 0;
            // 0.0175 turns degrees to radians. For yaw 0, dirX is about 0 and dirZ is 1, giving x2
            // 0 and z2 1. For yaw 45 both are about 0.71, giving x2 1 and z2 1.
            float dirX = -UnityEngine.Mathf.Sin(yawAngle * 0.0175f - UnityEngine.Mathf.PI);
            float dirZ = -UnityEngine.Mathf.Cos(yawAngle * 0.0175f - UnityEngine.Mathf.PI);
            // Components of 0.1 or less leave that axis at 0, so when facing along one axis the
            // other offset stays 0.
            if (UnityEngine.Mathf.Abs(dirX) > 0.1f)
            {
                x2 = (int)UnityEngine.Mathf.Sign(dirX);
            }

            if (UnityEngine.Mathf.Abs(dirZ) > 0.1f)
            {
                z2 = (int)UnityEngine.Mathf.Sign(dirZ);
            }

            attackAddPos = new Vector3i(x2, 1, z2);
            found = EAIBreakBlock.IsBlockBreakable(theEntity, x + x2, y + 1, z + z2, out attackBlockValue);
            attackAngle = 0f;
            if (!found)
            {
                attackAddPos = new Vector3i(x2, 0, z2);
                found = EAIBreakBlock.IsBlockBreakable(theEntity, x + x2, y, z + z2, out attackBlockValue);
                attackAngle = -45f;
            }

            if (!found)
            {
                attackAddPos = new Vector3i(2 * x2, 1, 2 * z2);
                found = EAIBreakBlock.IsBlockBreakable(theEntity, x + 2 * x2, y + 1, z + 2 * z2, out attackBlockValue);
                attackAngle = 0f;
            }

            if (!found)
            {
                attackAddPos = new Vector3i(2 * x2, 0, 2 * z2);
                found = EAIBreakBlock.IsBlockBreakable(theEntity, x + 2 * x2, y, z + 2 * z2, out attackBlockValue);
                attackAngle = -45f;
            }

            // The last four probes split a diagonal facing into single-axis cells next to or two
            // ahead of the entity.
            if (!found)
            {
                attackAddPos = new Vector3i(x2, 0, 0);
                found = EAIBreakBlock.IsBlockBreakable(theEntity, x + x2, y, z, out attackBlockValue);
                attackAngle = -45f;
            }

            if (!found)
            {
                attackAddPos = new Vector3i(2 * x2, 1, 0);
                found = EAIBreakBlock.IsBlockBreakable(theEntity, x + 2 * x2, y + 1, z, out attackBlockValue);
                attackAngle = 0f;
            }

            if (!found)
            {
                attackAddPos = new Vector3i(0, 0, z2);
                found = EAIBreakBlock.IsBlockBreakable(theEntity, x, y, z + z2, out attackBlockValue);
                attackAngle = -45f;
            }

            if (!found)
            {
                attackAddPos = new Vector3i(0, 1, 2 * z2);
                found = EAIBreakBlock.IsBlockBreakable(theEntity, x, y + 1, z + 2 * z2, out attackBlockValue);
                attackAngle = 0f;
            }
        }

        return found;
    }

    private static float YawForBreaking(EntityAlive entity)
    {
        // Faces the attack target if there is one, otherwise the position EAIBase reports as the
        // target.
        if (entity.GetAttackTarget() != null)
        {
            return entity.YawForTarget(entity.GetAttackTarget());
        }

        return entity.YawForTarget(EAIBase.GetTargetPos(entity));
    }

    public override bool CanExecute()
    {
        if (this.theEntity.bodyDamage.CurrentStun != EnumEntityStunType.None)
        {
            return false;
        }

        if (!EAIBase.EntityHasTarget(this.theEntity) || !this.theEntity.onGround)
        {
            return false;
        }

        PathEntity path = this.theEntity.getNavigator().getPath();
        // A running path with no wall contact means nothing is in the way.
        if (path != null)
        {
            if (!path.isFinished() && !this.theEntity.isCollidedHorizontally)
            {
                return false;
            }
        }

        // Squared horizontal motion above 0.01, that is speed above 0.1, means the entity is still
        // moving.
        if (this.theEntity.motion.x * this.theEntity.motion.x + this.theEntity.motion.z * this.theEntity.motion.z > 0.01f)
        {
            return false;
        }

        // Throttle: 30 calls return false before a probe. A failed probe resets the count to 30.
        if (this.probeCooldown > 0)
        {
            this.probeCooldown--;
            return false;
        }

        this.probeCooldown = 30;
        float yaw = EAIBreakBlock.YawForBreaking(this.theEntity);
        bool found = EAIBreakBlock.CanAttackBlocks(this.theEntity, yaw, out this.targetAngle, out this.pos, out this.blockValueBreaked);
        if (found)
        {
            // Success sets the counter to 0, so Continue's call back into CanExecute probes again
            // at once, and the entity turns toward the yaw.
            this.probeCooldown = 0;
            this.theEntity.SeekYaw(yaw, 0.2f, false);
        }

        return found;
    }

    public override bool Continue()
    {
        if (this.theEntity.bodyDamage.CurrentStun != EnumEntityStunType.None)
        {
            return false;
        }

        // During the swing cooldown the task continues without probing; after it, the block must
        // still be found.
        return this.theEntity.onGround && (this.delayBreaking > 0 || this.CanExecute());
    }

    public override void Update()
    {
        // delayBreaking starts at 0, so the first Update swings at once. Later swings come 26
        // Updates apart.
        if (this.delayBreaking > 0)
        {
            this.delayBreaking--;
            return;
        }

        this.delayBreaking = 25;
        this.theEntity.SetLookPosition(Vector3.zero);
        // Pitch taken from the probe: 0, -45 or -65.
        this.theEntity.rotation.x = this.targetAngle;
        this.theEntity.IsBreakingBlocks = true;
        this.theEntity.Attack(false);
        this.theEntity.Attack(true);
    }

    public override bool IsPathUsageBlocked(PathEntity _path)
    {
        if (!EAIBase.EntityHasTarget(this.theEntity))
        {
            return false;
        }

        Vector3 targetPos = EAIBase.GetTargetPos(this.theEntity);
        Vector3i targetBlockPos = World.worldToBlockPos(targetPos);
        // The final path point within a squared distance of 2.1, about 1.45 blocks, of the
        // target's block keeps the path usable.
        float distanceSq = _path.getFinalPathPoint().GetDistanceSq(targetBlockPos.x, targetBlockPos.y, targetBlockPos.z);
        if (distanceSq < 2.1f)
        {
            return false;
        }

        float entityDistanceSq = this.theEntity.GetDistanceSq(targetPos);
        // Without an attack target, or at 16 units or more (256 squared), the path is blocked only
        // if it ends farther from the target than the entity now is. Otherwise any path that falls
        // short is blocked.
        if (this.theEntity.GetAttackTarget() == null || this.theEntity.GetDistanceSq(targetPos) >= 256f)
        {
            return distanceSq > entityDistanceSq;
        }

        return true;
    }

    public override void Reset()
    {
        // Restores the throttle, so the next start waits 30 calls again.
        this.probeCooldown = 30;
        this.theEntity.IsBreakingBlocks = false;
    }

    public override string ToString()
    {
        return base.ToString() + ",Target:" + this.pos + ",Block:" + this.blockValueBreaked;
    }

    private int delayBreaking;
    private float targetAngle;
    private int probeCooldown;
    private Vector3i pos;
    private BlockValue blockValueBreaked;
}
