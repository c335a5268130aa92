/*
 * Steers an entity toward a stored target. A setMoveTo call records the position, speed and yaw
 * mode, arms a ten-update countdown and flags one steering pass. Each onUpdateMoveHelper call
 * decrements the countdown and halts forward motion once it runs out. On the pass after a
 * setMoveTo, it turns the entity, sets its forward speed and may ask the jump helper to jump.
 */
using System;
using UnityEngine;

public class EntityMoveHelper
{
  private EntityAlive theEntity;
  private Vector3 position;
  private float speed;
  private int wentUpdateCounter;
  private bool isClimb;
  private bool isShiftAboveStep;
  private bool doYawAdjust;
  private bool needsUpdate;
  private float yaw;

  public EntityMoveHelper(EntityAlive _entity)
  {
    this.theEntity = _entity;
    this.position = _entity.position;
  }

  public void setMoveTo(float _x, float _y, float _z, float _speed)
  {
    this.position = new Vector3(_x, _y, _z);
    this.speed = _speed;
    this.isClimb = false;
    this.doYawAdjust = true;
    // If no new setMoveTo arrives within ten updates, forward motion is set to zero.
    this.wentUpdateCounter = 10;
    this.needsUpdate = true;
  }

  public void setMoveTo(Legacy.PathPoint point, float _speed)
  {
    this.position = point.AdjustedPositionForEntity(this.theEntity);
    // This flags a point whose block shift lifts it above the entity's step height; such a point
    // can trigger a jump even when the block check fails.
    this.isShiftAboveStep = (double) point.blockShiftModifier.y > (double) this.theEntity.stepHeight;
    this.speed = _speed;
    // Climbing counts only while the target is above the bottom of the bounding box.
    this.isClimb = point.isClimb && (double) this.theEntity.boundingBox.min.y < (double) this.position.y;
    // The inverse is intended: a point that should yaw supplies its own yaw, which is used instead
    // of facing the target.
    this.doYawAdjust = !point.shouldYaw;
    this.yaw = point.yaw;
    this.wentUpdateCounter = 10;
    this.needsUpdate = true;
  }

  /// <summary>
  /// For example, speed 0.5 gives 0.2, unless MinYawTime is larger.
  /// </summary>
  public virtual float YawTime => Mathf.Max(this.theEntity.MinYawTime, 0.1f / this.speed);

  public void onUpdateMoveHelper()
  {
    if ((this.wentUpdateCounter = this.wentUpdateCounter - 1) <= 0)
    {
      this.wentUpdateCounter = 0;
      this.theEntity.setMoveForward(0.0f);
    }
    if (!this.needsUpdate)
      return;
    this.needsUpdate = false;
    // Rounds the bounding-box bottom to the nearest block: 3.4 gives 3, and 3.6 gives 4.
    int footY = Utils.Fastfloor((double) this.theEntity.boundingBox.min.y + 0.5);
    double dx = (double) this.position.x - (double) this.theEntity.position.x;
    double dz = (double) this.position.z - (double) this.theEntity.position.z;
    double dy = (double) this.position.y - (double) footY;
    // A squared distance below about 1e-5, roughly 0.003 units, counts as arrived.
    if (dx * dx + dy * dy + dz * dz < 9.999999747378752E-06)
    {
      this.theEntity.setMoveForward(0.0f);
    }
    else
    {
      if (this.theEntity.bodyDamage.HasNoArmsAndLegs || !this.theEntity.bodyDamage.CurrentStun.CanMove())
      {
        this.theEntity.setMoveForward(0.0f);
      }
      else
      {
        if (this.doYawAdjust)
        {
          // Converts the target direction to yaw: dx=1, dz=0 gives 90, and dx=0, dz=1 gives 0.
          float _desiredYaw = 90f + (float) (Math.Atan2(dz, dx) * 180.0 / Math.PI * -1.0);
          this.theEntity.SeekYaw(_desiredYaw, this.YawTime, false);
        }
        else
          this.theEntity.SeekYaw(this.yaw, this.YawTime, false);
        // Forward speed is zero while hasBeenAttackedTime is positive.
        this.theEntity.setMoveForwardWithModifier(this.theEntity.hasBeenAttackedTime > 0 ? 0.0f : this.speed, this.isClimb);
        double horizontalDistSq = dx * dx + dz * dz;
        // A jump is considered only when not climbing, the rise is above step height but under
        // 1.2, and the target is within about 1.43 horizontally (squared distance 2.05).
        if (!this.isClimb && dy > (double) this.theEntity.stepHeight && dy < 1.2000000476837158 && horizontalDistSq < 2.05)
        {
          if (this.theEntity.CanEntityJump())
          {
            // This samples the block just below the target point.
            Vector3i _blockPos = new Vector3i(Utils.Fastfloor(this.position.x), Utils.Fastfloor(this.position.y - 1f), Utils.Fastfloor(this.position.z));
            BlockValue blockValue = this.theEntity.world.GetBlock(_blockPos.x, _blockPos.y, _blockPos.z);
            Block block = Block.list[blockValue.type];
            float minStepHeight = block.MinStepHeight(_blockPos, blockValue, this.theEntity.GetPosition());
            bool stepTooHigh = (double) minStepHeight > (double) this.theEntity.stepHeight || dy - (double) minStepHeight > (double) this.theEntity.stepHeight;
            bool isBlocked = block.IsMovementBlocked(this.theEntity.world, _blockPos, blockValue, BlockFace.None);
            bool isAgainstWall = this.theEntity.wallSurface.normal != Vector3.zero && (double) this.theEntity.wallSurface.normal.y < 0.8;
            bool isMoveSlowed = (double) this.theEntity.projectedMove < 0.300000011920929;
            // A jump is requested only against a steep wall (normal y under 0.8) with projected
            // movement under 0.3. The step must also be too high and blocked, or the point must be
            // shifted above step height.
            if ((stepTooHigh && isBlocked || this.isShiftAboveStep) && isAgainstWall && isMoveSlowed)
              this.theEntity.getJumpHelper().setJumping();
          }
        }
      }
    }
  }
}
